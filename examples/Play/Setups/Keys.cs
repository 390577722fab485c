using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Keyboard scene content: what a game's scene gives the parts that keys reach.</summary>
public partial class GameSetup
{
    partial void ConfigureKeys(string id)
    {
        var earlier = Dress;
        switch (id)
        {
            case "549":
            case "554":
                // A keyboard pick-up is also a tap, which replays the item's hint: the prompt's segment.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    foreach (var info in s.Controller.ChallengeInfoHolder)
                        foreach (var option in info.OptionInfoHolder)
                            Scene.Set(option.InteractionObject.GetComponent<InteractionManager>(), "audioTineOnTimeline", (double)info.ChallangeData.ChallangePromptTime);
                };
                break;
            case "555":
                // Each target's sprite holds its glow and, second, the small star a right drop lights.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    foreach (var target in s.Targets)
                        for (var sprite = target.transform.GetChild(0); sprite.childCount < 2;)
                            new GameObject("Star").AddComponent<SpriteRenderer>().transform.parent = sprite;
                };
                break;
            case "558":
                // The cards are tapped options of the game's own InteractionManager.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    foreach (var card in s.Setup.Extras)
                        card.tag = "GameOptionsOS";
                };
                break;
            case "607":
                // The green button is the keyboard script's tapped option (GameOptionsOS).
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    s.Setup.Finish.tag = "GameOptionsOS";
                };
                break;
            case "605":
            case "622":
            case "630":
                // The counting objects, the letter page and the fish are extra options with a script of their own.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    foreach (var extra in s.Setup.Extras)
                    {
                        extra.tag = "ExtraOptionsOS";
                        // The border the highlight draws is sized from the object's sprite.
                        if (extra.GetComponent<SpriteRenderer>() == null)
                            extra.AddComponent<SpriteRenderer>().sprite = new Sprite();
                    }
                    if (s.Keyboard != null)
                        Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
                };
                break;
        }
    }
}
