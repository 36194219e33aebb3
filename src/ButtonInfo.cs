/*
 * Holds two Inspector-set strings: assignatedLevel and maskedName, with no behaviour.
 */
using UnityEngine;

public class ButtonInfo : MonoBehaviour {
	
	public string assignatedLevel;
	public string maskedName;
	
	
}
