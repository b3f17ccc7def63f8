/*
 * Keeps an integer in PlayerPrefs tied to an order string. newValue is called again only when
 * nothing is stored yet or when order returns a string that differs from the saved one.
 */
using System;
using UnityEngine;

public class OrderIntegerPreference
{
	Func<int>newValue;
	Func<string>order;
	string key;
	string valueKey;
	string orderKey;
	int defaultValue;
	public OrderIntegerPreference(Func<int>newValue,Func<string>order,string key,int defaultValue)
	{
		this.newValue = newValue;
		this.order = order;
		this.key = key;
		this.defaultValue = defaultValue;
		valueKey = key+"value";
		orderKey = key+"order";
	}
	public int getValue(){
		string newOrder = order();
		// When the order changes, the new value and the new order are saved together, so later
		// calls return the cached value until the order changes again.
		if(!PlayerPrefs.HasKey(valueKey) || !PlayerPrefs.GetString(orderKey).Equals(newOrder)){
			UpdateValue(newValue(),newOrder);
		}
		return PlayerPrefs.GetInt(valueKey,defaultValue);
	}
	void UpdateValue(int newValue , string order){
		PlayerPrefs.SetInt(valueKey , newValue);
		PlayerPrefs.SetString(orderKey , order);
		PlayerPrefs.Save();
	}
}
