/*
 * Spawns floating messages by cloning one of several template objects under this object. It places
 * the clone at a given x and y, keeping this object's z, and hands the text to the clone's
 * PopUpTextItem, which runs the animation and any self-destruction.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CORE.UI
{
    /// <summary>
    /// Creates pop-up text at given position 
    /// </summary>
    public class PopUpText : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so the last instance to wake replaces earlier ones. It stays null
        /// until some Awake has run.
        /// </summary>
        public static PopUpText Instance;

        [SerializeField] private List<GameObject> m_PopUpTextItems;
        
        private void Awake()
        {
            Instance = this;
        }
        
        /// <summary>
        /// Shows pop-up text
        /// </summary>
        /// <param name="text"> Text of pop-info </param>
        /// <param name="textSize"> Font size of pop-info </param>
        /// <param name="position"> Position </param>
        /// <param name="typeIndex"> Type of pop-up text, corresponds to index in type list </param>
        /// <param name="needHide"> Defines whether info will be hidden after a while </param>
        public virtual void Show(string text, int textSize, Vector2 position, int typeIndex = 0, bool needHide = true)
        {
            // An index at or past the end of the list shows nothing at all.
            if (m_PopUpTextItems.Count <= typeIndex)
                return;
            
            var newTextGO = Instantiate(m_PopUpTextItems[typeIndex], transform);
            newTextGO.SetActive(true);
            // Only x and y come from the caller; z is kept from this object so the clone stays in
            // its plane.
            newTextGO.transform.position = new Vector3(position.x, position.y, transform.position.z);
            // Each template must carry a PopUpTextItem. withinScreen keeps its default of false
            // here, so the clone is never shifted inside its parent's bounds on this path.
            newTextGO.GetComponent<PopUpTextItem>().Show(text, textSize, needHide);
        }
        
        /// <summary>
        /// Shows pop-up text at transform position
        /// </summary>
        public virtual void Show(string text, int textSize, int typeIndex = 0, bool needHide = true) 
        {
            // Passing this object's world position makes the clone appear on top of the spawner.
            Show(text, textSize, transform.position, typeIndex, needHide);
        }
    }
}
