/*
 * The scenes' button: every click on the Button of this object raises Action_ButtonClick with the
 * object's name (the audio controller plays its click sound on it).
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CORE.UI
{
    public class CustomButton : MonoBehaviour
    {
        public static Action<string> Action_ButtonClick = (name) => { };

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => Action_ButtonClick(gameObject.name));
        }
    }
}
