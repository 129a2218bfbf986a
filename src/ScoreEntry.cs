/*
 * Holds public references to a score row's button and its score text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreEntry : MonoBehaviour
{
    public Button button;
    public Text score;
}
