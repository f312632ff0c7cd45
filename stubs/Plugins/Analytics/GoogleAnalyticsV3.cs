// Stands in for the Google Analytics plugin component: records each call, sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public static readonly List<string> calls = new List<string>();

	public void StartSession()
	{
		calls.Add("StartSession");
	}

	public void LogScreen(string title)
	{
		calls.Add("LogScreen " + title);
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		calls.Add("LogEvent " + category + " " + action + " " + label + " " + value);
	}

	public void LogTransaction(string transactionId, string affiliation, double revenue, double tax, double shipping)
	{
		calls.Add("LogTransaction " + transactionId + " " + affiliation + " " + revenue + " " + tax + " " + shipping);
	}

	public void LogItem(string transactionId, string name, string sku, string category, double price, long quantity)
	{
		calls.Add("LogItem " + transactionId + " " + name + " " + sku + " " + category + " " + price + " " + quantity);
	}

	public void DispatchHits()
	{
		calls.Add("DispatchHits");
	}
}
