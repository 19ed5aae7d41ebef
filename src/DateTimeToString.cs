/*
 * Logs the current local time once at start, with its fields separated by dots.
 */
using UnityEngine;
using System;

public class DateTimeToString : MonoBehaviour
{

	void Start ()
    {
       Debug.Log(DateTime.Now.ToString("yyyy.MM.dd.HH.mm.ss"));
    }
	
	void Update ()
    {
		
	}
}
