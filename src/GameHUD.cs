/*
 * Holds references to the level progress slider, text labels and timeline directors for other code
 * to drive.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class GameHUD : MonoBehaviour
{
    public Slider Progress;
    public TextMeshProUGUI RubinLabel;
    public TextMeshProUGUI CurrentLevel;
    public TextMeshProUGUI LevelNumber;
    public PlayableDirector ShowLevelNumber;
    public PlayableDirector RubinPunchDirector;
}
