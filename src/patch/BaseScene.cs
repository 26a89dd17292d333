/*
 * Base MonoBehaviour. Its Awake records the instance as MainScene and calls Sys.Create, and
 * OnDestroy clears MainScene. An override that skips the base call loses that step.
 */
using UnityEngine;

namespace Garrimex
{
    public class BaseScene : MonoBehaviour
    {
        public static BaseScene MainScene { get; private set; }
        public BaseScene() { }

        public virtual void UpdateMain()
        {
        }
        public virtual void Awake()
        {
            MainScene = this;
            Sys.Create();
        }
        public virtual void OnDestroy()
        {
            MainScene = null;
        }
    }
}
