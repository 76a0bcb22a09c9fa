/*
 * Holds the UI references that LevelManager.FillList fills in; id indexes charList and
 * buttonCharList, so it must equal the button's slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharButton : MonoBehaviour {

	public int id;
	public Text charText;
	public Text coinText;
	public int unLock;
	public GameObject charUnLock;
	public GameObject charSelect;
	public GameObject selectButton;
}
