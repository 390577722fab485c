using UnityEngine;
#if UNITY_IOS
#endif

public class IOSBridgeScript : MonoBehaviour
{
}
