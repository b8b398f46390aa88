/*
 * Wraps a spawned GameObject and attaches a TextAnim only when it or a child, inactive ones
 * included, has an Animator; Clear destroys the object.
 */
using UnityEngine;
using FairyGUI;

namespace AvatarProject
{
    public class EmoticonAddGoData
    {
        public GameObject gameObject;
        public TextAnim textAnim;

        public EmoticonAddGoData(GameObject go)
        {
            if(go != null)
            {
                gameObject = go;
                Animator animator = go.GetComponentInChildren<Animator>(true);
                if (animator != null)
                {
                    textAnim = go.AddComponent<TextAnim>();
                }
            }
        }

        public void Clear()
        {
            if(gameObject != null)
            {
                // Destroying the object also removes the TextAnim added to it in the constructor.
                GameObject.Destroy(gameObject);
            }
        }
    }
}
