using UnityEngine;
using UnityEngine.UI;

//Just for Android
public class RateThisAppPage : Popup {

}
