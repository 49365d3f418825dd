/*
 * Holds UI images for controller buttons and a Rewired player looked up by playerId. On wake it
 * hides the canvas container through ActivateImages, which is private and is called only from
 * Awake, with false.
 */
using UnityEngine;

namespace TS.Utils
{
    public class ControllerVisualization : MonoBehaviour
    {
        public int playerId;

        public UnityEngine.UI.Image up;
        public UnityEngine.UI.Image down;
        public UnityEngine.UI.Image left;
        public UnityEngine.UI.Image right;
        public UnityEngine.UI.Image start;
        public UnityEngine.UI.Image confirm;
        public UnityEngine.UI.Image cancel;
        public UnityEngine.UI.Image run;
        public UnityEngine.UI.Image aim;
        public UnityEngine.UI.Image fastTurn;

        Rewired.Player player;

        bool imagesActivated;

        public GameObject canvasContainer;

        // Use this for initialization
        void Awake()
        {
            // The player is resolved in Awake, so playerId has to be set before the object wakes.
            player = Rewired.ReInput.players.GetPlayer(playerId);

            ActivateImages(false);
        }

        // Update is called once per frame
        void Update()
        {
        }

        void ActivateImages(bool value)
        {
            // The flag records the requested state even when no container is assigned.
            imagesActivated = value;

            if(canvasContainer !=  null)
            { 
                canvasContainer.SetActive(value);
            }
            else
            {
                // Without a container nothing is hidden, and only this warning is logged.
                Debug.LogWarning("canvas container not added");
            }
        }
    }
}
