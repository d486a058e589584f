/*
 * Counts frames until at least showTime seconds pass, then shows the frame count divided by the
 * time actually elapsed, rounded to a whole number, so 58 frames over 1.02 s shows 57.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Framework.Utils
{
    public class ShowFpsInfo : MonoBehaviour
    {
        public Text tvFpsInfo;
        public float showTime = 1;
        int count = 0;
        double deltaTime = 0;

        // Update is called once per frame
        void Update()
        {
            count++;
            deltaTime += Time.deltaTime;
            if (deltaTime >= showTime)
            {
                double fps = count / deltaTime;
                tvFpsInfo.text = string.Format(" FPS: {0:0.}", fps);
                count = 0;
                deltaTime = 0;
            }
        }
    }
}
