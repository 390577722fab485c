/*
 * Awake calls the static SetAudioSession once when Unity wakes this component.
 */
using UnityEngine;
namespace YourCompany.Plugins
{
public class AudioSessionSetter : MonoBehaviour
{
    private void Awake()
    {
        SetAudioSession();
    }
    public static void SetAudioSession()
    {
    }
}
}
