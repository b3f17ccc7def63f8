// Stand-in for the NativeShare plugin (the phone's share sheet): Share prints what would be shared.
using System;
using System.Collections.Generic;

/// <summary>One share: files, a subject and a text, set in a chain and then shared.</summary>
public class NativeShare
{
	readonly List<string> files = new List<string>();
	string subject = "", text = "";

	public NativeShare AddFile(string filePath)
	{
		files.Add(filePath);
		return this;
	}

	public NativeShare SetSubject(string subject)
	{
		this.subject = subject;
		return this;
	}

	public NativeShare SetText(string text)
	{
		this.text = text;
		return this;
	}

	/// <summary>Opens the share sheet: here, prints the subject, the text and the files.</summary>
	public void Share()
	{
		Console.WriteLine("Share sheet: subject \"" + subject + "\", text \"" + text + "\", files: " + string.Join(", ", files));
	}
}
