/*
 * Holds a key, a value and a score as strings, plus a level that stays -1 unless the four-argument
 * constructor sets it.
 */
using UnityEngine;

public class StoreUserData  {

	public string key;
	public string value;
	public string score;	
	public int level=-1;
	public StoreUserData (string _key , string _value ,string _score) {
		key = _key;
		value = _value;
		score = _score;
	}
	public StoreUserData (string _key , string _value ,string _score , int _level) {
		key = _key;
		value = _value;
		score = _score;
		level = _level;
	}
}
