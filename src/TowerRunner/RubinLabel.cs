/*
 * Shows the rubin count. Each time StaticData.RubinsChanged fires, it refreshes the text and plays
 * the director if one is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Playables;

namespace TowerRunner
{
    public class RubinLabel : MonoBehaviour
    {
        public TextMeshProUGUI Label;

        public PlayableDirector Director;
        
        void OnValidate()
        {
            if (!Label)
            {
                Label = GetComponent<TextMeshProUGUI>();
            }
        }

        public void Awake ()
        {
            StaticData.RubinsChanged += OnRubinsChanged;

            // The format puts a space before the last three digits, so 1234 shows as "1 234".
            Label.text = $"{StaticData.Rubins:# ##0} <sprite=0 tint=1>";
        }
        
        void OnDestroy ()
        {
            // Unsubscribing from the static event stops it from calling into a destroyed label.
            StaticData.RubinsChanged -= OnRubinsChanged;
        }
        
        public void OnRubinsChanged (int newAmount)
        {
            Label.text = $"{newAmount:# ##0} <sprite=0 tint=1>";
            
            if (Director)
            {
                Director.Play();
            }
        }
    }
}
