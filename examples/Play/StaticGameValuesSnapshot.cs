using System.Linq;
using System.Reflection;

/// <summary>
/// StaticGameValues as a new process starts with them, so one process can play several games in turn.
/// </summary>
public static class StaticGameValuesSnapshot
{
    static readonly FieldInfo[] fields = typeof(StaticGameValues).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
    static readonly object[] initial = fields.Select(f => f.GetValue(null)).ToArray();

    public static void Restore()
    {
        for (int i = 0; i < fields.Length; i++)
            fields[i].SetValue(null, initial[i]);
    }
}
