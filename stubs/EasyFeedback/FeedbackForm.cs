// Stand-in for Easy Feedback's FeedbackForm: holds whether the report form may be opened and the build version reports carry; no report is sent.
using UnityEngine;

namespace EasyFeedback
{
    public class FeedbackForm : MonoBehaviour
    {
        private static string s_Version;

        public static bool canBeOpened;

        static FeedbackForm()
        {
            PlayerLoopHooks.Reset += () =>
            {
                s_Version = null;
                canBeOpened = false;
            };
        }

        public static void SetVersion(string version)
        {
            s_Version = version;
        }
    }
}
