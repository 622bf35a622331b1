/*
 * A serializable holder for one score text and a medal array.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class PlayerStats  {
	public Text infoAndScore;
	public GameObject [] medals;
}
