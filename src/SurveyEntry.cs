/*
 * Holds public references to a survey row's button and its question, minimum and maximum texts.
 */
using UnityEngine;
using UnityEngine.UI; 

public class SurveyEntry : MonoBehaviour {
    public Button button;
    public Text question;
    public Text minimum;
    public Text maximum;

}
