using System;
using System.Collections.Generic;
using System.Linq;
using IgniteAccessibilityOptions.ClosedCaptioning;
using UnityEngine;

/// <summary>
/// The stop button and the idle pause where a game listens on them (624, 630), and game 624's books: the closed
/// book, the red and purple books, their pages and the page text.
/// </summary>
public partial class GameSetup
{
    /// <summary>When the player presses the stop button, waits and presses it again (once a run).</summary>
    public Func<bool> StopWhen;
    /// <summary>When the player leaves the game without input until its idle watch pauses it, then touches it (once a run).</summary>
    public Func<bool> IdleWhen;

    partial void ConfigureStop(string id)
    {
        var earlier = Dress;
        switch (id)
        {
            case "624":
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var read = Books624(s);
                    // The stop while the page is read aloud. In challenge 2 the player leaves the game: 10 s on, the prompt
                    // replays, and the idle time (from the challenge's start) runs out in its choices.
                    StopWhen = () => Voice().isPlaying && Voice().clip == read;
                    IdleWhen = () => s.GameController.CurrentChallengeId == 2 && StaticGameValues.CanClickGameOptions && s.TimeLine.isTimelinePaused;
                    Scene.Set(Scene.Get(s.Controller, "inactivityController"), "inactivityDuration", 13.3f);
                };
                break;
            case "630":
                // The stop while the first fish speaks.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var fish = (List<FishData>)Scene.Get(s.Controller, "FishObjects");
                    StopWhen = () => Voice().isPlaying && Voice().clip == fish[0].FishAudioClip;
                };
                break;
        }
    }

    /// <summary>The character's voice, where the code plays its lip-synced clips.</summary>
    static AudioSource Voice() => UnityEngine.Object.FindObjectOfType<AudioManager>().AltCharacterAudioSource.GetComponent<AudioSource>();

    /// <summary>
    /// In the intro the closed book wiggles until tapped. In challenge 1 the red book is tapped (it comes up closed),
    /// the closed book opens it at page 1, the right page turns to page 2 and the left back to page 1, whose text is
    /// tapped and read aloud with captions. Each book's pages are segments after the game's end, each ending in the
    /// signal the scene's timeline sends. Returns the page's reading.
    /// </summary>
    static AudioClip Books624(Scene s)
    {
        var cc = (Game_624_ChallangeController)s.Controller;
        GameObject Part(string name, Type handler, float x, float y)
        {
            var go = s.Make(name, typeof(BoxCollider2D), typeof(SpriteRenderer), handler);
            go.tag = "ExtraOptionsOS";
            Scene.Place(go, new Vector2(x, y));
            return go;
        }
        var red = Part("RedBook", typeof(Game_624_Red_PurpleBookInteraction), -20, 0);
        var purple = Part("PurpleBook", typeof(Game_624_Red_PurpleBookInteraction), -18, 0);
        var closed = Part("ClosedBook", typeof(Game_624_Red_PurpleBookInteraction), -16, 0);
        var left = Part("LeftPage", typeof(Game_624_LeftRightPageInteraction), -20, 2);
        var right = Part("RightPage", typeof(Game_624_LeftRightPageInteraction), -16, 2);
        var text = Part("PageText", typeof(Game_624_PageTextInteraction), -18, 2);
        foreach (var go in new[] { left, right, text })
            go.GetComponent<Collider2D>().enabled = false;
        Scene.Set(cc, "redBook", red);
        Scene.Set(cc, "blueBook", purple);
        Scene.Set(cc, "closedBook", closed);
        Scene.Set(cc, "leftPage", left);
        Scene.Set(cc, "rightPage", right);

        // The reading of page 1, with its caption file beside the prompts'.
        var read = Scene.Clip("ReadPage", 1.5f);
        ((Game_624_SRT_Extractor)Scene.Get(cc, "_extractor")).ExtraAudiosText.Add(Scene.Caption("ReadPage", "Red book, page one.", "A fox finds a hat", "and takes it home."));
        var renderer = (SRTRenderer)Scene.Get(cc, "_renderer");
        double end = s.GameController.GameData.EndGameStartTimeOnTimeline;
        List<BooksData> Pages(double from, GameObject textPage)
        {
            var pages = new List<BooksData>();
            for (int p = 0; p < 4; p++)
            {
                double b = from + 5 * p;
                var page = new BooksData { StartBookOrOpenBookJump = (float)b, ReverseStartBook = (float)b + 1, ReadBookTextJump = (float)b + 2, IdleAnimationJump = (float)b + 4, FadeBookJump = (float)b + 4.5f, TextRegion = p == 1 ? textPage : null };
                s.Director.AddSignal(b + 0.5, cc.WaitForInputOnBook);
                s.Director.AddSignal(b + 1.5, cc.WaitForInputOnBook);
                s.Director.AddSignal(b + 2, () =>
                {
                    UnityEngine.Object.FindObjectOfType<AudioManager>().PlayAudioClipForLipSync(read);
                    renderer.RenderSrtFromCode(cc.ReturnData(read), read, Voice());
                });
                s.Director.AddSignal(b + 3.8, cc.WaitForInputOnBook);
                s.Director.AddSignal(b + 4.2, cc.WaitForInput);
                s.Director.AddSignal(b + 4.8, cc.AfterFadeJumpToCorrectAnswer);
                pages.Add(page);
            }
            return pages;
        }
        Scene.Set(cc, "redBooksData", Pages(end + 10, text));
        Scene.Set(cc, "blueBooksData", Pages(end + 30, null));
        s.Director.duration = end + 50;
        s.Director.AddSignal(0.8, cc.WaitforIntroBookInteraction);

        // The intro's closed book, then in challenge 1 each part once, when the book takes a tap.
        s.Setup.Moves.Add(new Move { Item = closed, When = () => cc.IntroBookInteractionBool && s.TimeLine.isTimelinePaused });
        s.Setup.InOrder(new[] { red, closed, right, left, text }.Select(part => new Move
        {
            Item = part,
            When = () => s.GameController.CurrentChallengeId == 1 && StaticGameValues.CanClickGameOptions
                         && s.TimeLine.isTimelinePaused && !cc.BookTransitionRegionActive && Usable(part),
        }));
        if (s.Keyboard != null)
        {
            // Keys reach the closed book in the intro, and every book part in the challenges.
            Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
            KeysReach(s, 0, closed);
            for (int c = 1; c < s.Keyboard.currentChallenge.Count - 1; c++)
                KeysReach(s, c, red, purple, closed, left, right, text);
        }
        return read;
    }
}
