/*
 * Tells whether order now returns a string that differs from the one saved under key. hasNew stays
 * true until Renew saves the current string.
 */
using System;
using UnityEngine;

public class OrderPreference
{
	string key;
	Func<string> order;
	public OrderPreference(Func<string>order,string key)
	{
		this.order = order;
		this.key = key;
	}
	public bool hasNew(){
		string _order = order() ;
		return !PlayerPrefs.HasKey(key) || !PlayerPrefs.GetString(key).Equals(_order);
	}
	public void Renew(){
		PlayerPrefs.SetString(key,order());
		PlayerPrefs.Save();
	}
}
