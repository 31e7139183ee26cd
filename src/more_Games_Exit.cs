using UnityEngine;

     
    public class more_Games_Exit : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        
        }

        // Update is called once per frame
        void Update()
        {
        
        }

        /// <summary>
        /// Only hides this object, and it shows again when re-enabled.
        /// </summary>
        public void Exit_Me()
        {
            this.gameObject.SetActive(false);
        }
    }
