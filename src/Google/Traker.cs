/*
 * Gives a static handle that forwards screen and event logging to a GoogleAnalyticsV4 component on
 * the first child. Analytics is fetched in Awake, but Inst is only set in Start, so calls through
 * Inst work after this object's Start.
 */
using UnityEngine;
namespace Google
{
    public class Traker : MonoBehaviour 
    {
        public static Traker Inst;

        [SerializeField]
        GoogleAnalyticsV4 Analytics;


        void Start()
        {
            Inst = GetComponent<Traker>(); 
        }

        void Awake()
        {
            Analytics = transform.GetChild(0).GetComponent<GoogleAnalyticsV4>();
            
        }
        public void LogScreen(string title)
        {
            Analytics.LogScreen(title);
        }
        public void LogEvent(string category, string action, string label, long value)
        {
            Analytics.LogEvent(category, action, label, value); 
        }
    }
}
