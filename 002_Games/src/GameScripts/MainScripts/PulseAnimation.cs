/// <summary>
/// The PulseAnim component under the name game IGN_24099's controller uses.
/// </summary>
public class PulseAnimation : Challenges.PulseAnim
{
}
