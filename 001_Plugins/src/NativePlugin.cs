using UnityEngine;
public class NativePlugin {
  public static void OpenURL(string url)
  {
#if !UNITY_EDITOR
    Application.OpenURL(url);
#endif
  }
}
