/*
 * Builds the game-specific phases (607's end screen, 612's fruit rounds and falling-fruit end,
 * 622's fifth round and 629's shelf end) by chaining new delegates onto Dress. Each delegate first
 * runs the Dress set before it, then makes objects, writes controller fields, adds timeline
 * signals on the Director and records Move entries for the player's drags and taps. Moves is one
 * list that the handler setups also add to, with each When read on demand, so a step's condition
 * reflects the scene at that moment. EndList and KeysReach fill the keyboard script's option lists
 * so keys can reach the new objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Phases with objects and input of their own: games 607, 612, 622 and 629.</summary>
public partial class GameSetup
{
    /// <summary>One step of a game's own phase: the player drags Item to To() (or taps it, To null) once, as soon as When() holds.</summary>
    public class Move
    {
        public GameObject Item;
        public Func<Vector2> To;
        public Func<bool> When;
    }

    /// <summary>
    /// Shared by every ConfigureX method of this partial class; InOrder checks membership in it, so
    /// a move that is still listed counts as not yet run.
    /// </summary>
    public readonly List<Move> Moves = new List<Move>();

    partial void ConfigurePhases(string id)
    {
        // Captured before Dress is replaced, and invoked first inside each new delegate, so setups
        // configured earlier still run and run before this one.
        var earlier = Dress;
        switch (id)
        {
            case "607":
                // The end screen: input opens, the pieces may be moved freely, and the green button jumps to the end.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var cc = (Game_607ChallangeController)s.Controller;
                    float end = s.GameController.GameData.EndGameStartTimeOnTimeline;
                    // Both jump targets sit after the pause signal at end + 0.5; with end = 100
                    // the pause fires at 100.5 and jumps land at 100.9.
                    Scene.Set(cc, "EndJumpTime", end + 0.9f);
                    Scene.Set(cc, "counterJumpTime", end + 0.9f);
                    // Two pieces, placed at x = -10 and -7 on y = -6; each target is read when
                    // To() is called, so it is always 3 units above wherever the piece then is.
                    var pieces = Enumerable.Range(0, 2).Select(i => s.Make("EndPiece" + i, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LineRenderer), typeof(UnityEngine.Rendering.SortingGroup), typeof(Game_607EndOptionInteraction))).ToArray();
                    for (int i = 0; i < pieces.Length; i++)
                    {
                        // Declared inside the loop so each Move's lambdas capture their own piece
                        // rather than the last one.
                        var piece = pieces[i];
                        piece.tag = "ExtraOptionsDD";
                        Scene.Place(piece, new Vector2(-10 + 3 * i, -6));
                        Moves.Add(new Move { Item = piece, To = () => (Vector2)piece.transform.position + new Vector2(0, 3), When = () => cc.EndGameStarted && StaticGameValues.CanClickGameOptions && s.TimeLine.isTimelinePaused && Usable(piece) });
                    }
                    s.Director.AddSignal(end + 0.5, () =>
                    {
                        cc.EndGamePause();
                        cc.AcceptOptionInputNew();
                    });
                    // Keys reach the two pieces and then the finish button, replacing the end
                    // list's contents.
                    EndList(s, pieces.Append(s.Setup.Finish));
                };
                break;
            case "612":
                // Each round: the question lets the tree's fruits be dragged into the basket (the last one jumps to the
                // answer part, which waits for the number); the end lets falling fruits be tapped into the basket.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var cc = (Game_612_ChallangeController)s.Controller;
                    // The controller talks to the keyboard script, which the scene holds either way.
                    if (s.Keyboard == null)
                        s.LayKeyboard(cc.GetType());
                    Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
                    var fruits = (List<Fruit>)Scene.Get(cc, "fruits");
                    for (int c = 0; c < Challenges; c++)
                    {
                        // Each round keeps three fruits; the k loop below indexes 0 to 2, so a
                        // round with fewer than three would fail there.
                        fruits[c].FruitList = fruits[c].FruitList.Take(3).ToList();
                        fruits[c].BasketFruitList = fruits[c].BasketFruitList.Take(3).ToList();
                        fruits[c].BasketFruitList.ForEach(f => f.SetActive(false));
                        for (int k = 0; k < 3; k++)
                        {
                            var fruit = fruits[c].FruitList[k];
                            fruit.name = "C" + (c + 1) + "_Fruit" + k;
                            fruit.tag = "ExtraOptionsDD";
                            // Rounds sit 100 units apart: round c = 1, fruit k = 2 lands at x =
                            // 100 - 10 + 4 = 94, y = 6.
                            Scene.Place(fruit, new Vector2(100 * c - 10 + 2 * k, 6));
                            Scene.Set(fruit.GetComponent<Game_612_InteractionManager>(), "GameType", Game_612_InteractionManager.GameTypes.DragDrop);
                            Moves.Add(new Move { Item = fruit, To = () => (Vector2)fruit.transform.position + new Vector2(0, -3), When = () => cc.FruitDragInteraction && s.TimeLine.isTimelinePaused && Usable(fruit) });
                        }
                        // Round c's fruits join keyboard list c + 1, after that list's own
                        // options; round 0 goes to list 1.
                        KeysReach(s, c + 1, fruits[c].FruitList.ToArray());
                        var data = cc.ChallengeInfoHolder[c].ChallangeData;
                        // Fruit input opens at start + 0.5, just before the section pause at start
                        // + 0.6.
                        s.Director.AddSignal(data.ChallangeStartTime + 0.5, cc.AcceptFruitInteraction);
                        s.Director.AddSignal(data.ChallangeStartTime + 0.6, cc.FruitSectionPause);
                        s.Director.AddSignal(data.ChallengeSpecialAnimTime + 0.2, cc.PauseTimeline);
                    }
                    // The end segment is longer than the common one: the fruits fall for six seconds.
                    float end = Scene.ChallengeSpan * (Challenges + 2);
                    s.GameController.GameData.EndGameStartTimeOnTimeline = end;
                    var basket = s.Make("Basket");
                    Scene.Place(basket, new Vector2(-6, -6));
                    var slots = Enumerable.Range(0, 4).Select(i => s.Make("BasketSlot" + i).transform).ToList();
                    // IndexOf gives each slot its place, spreading the four one unit apart at
                    // offsets -1.5, -0.5, 0.5 and 1.5 from the basket.
                    slots.ForEach(t => { t.parent = basket.transform; t.position = basket.transform.position + new Vector3(slots.IndexOf(t) - 1.5f, 0, 0); });
                    var falling = Enumerable.Range(0, 4).Select(i => s.Make("FallingFruit" + i, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LineRenderer), typeof(TransformAnimation), typeof(UnityEngine.Rendering.SortingGroup), typeof(Game_612FruitsMoveDown))).ToList();
                    for (int i = 0; i < falling.Count; i++)
                    {
                        var fruit = falling[i];
                        fruit.tag = "ExtraOptionsOS";
                        Scene.Place(fruit, new Vector2(-10 + 3 * i, 8));
                        var fall = fruit.GetComponent<Game_612FruitsMoveDown>();
                        // A falling fruit is tappable only while the sequence has started, its
                        // move is under way and it is on screen.
                        Moves.Add(new Move { Item = fruit, When = () => cc.StartFruitFalling && fall.MovingDown != null && fall.InScreen && Usable(fruit) });
                    }
                    // The controller gets the falling fruits, the slots they land in and the
                    // basket, which the end-sequence signals below act on.
                    Scene.Set(cc, "fruitsEndSequence", falling);
                    Scene.Set(cc, "fruitsEndSequencePositions", slots);
                    Scene.Set(cc, "Basket", basket.transform);
                    EndList(s, falling);
                    s.Director.AddSignal(end + 0.2, () =>
                    {
                        // Falling starts at end + 0.2 and the flag opening the tap moves is set
                        // after the sequence call.
                        cc.CallEndSequenceFruits();
                        cc.StartFruitFalling = true;
                    });
                    s.Director.AddSignal(end + 6, cc.FruitEndSequenceFade);
                    s.Director.AddSignal(end + 6.5, () =>
                    {
                        cc.PlaceBasketInHead();
                        cc.ToPlaySparkleOrNot();
                    });
                    s.Director.AddSignal(end + 7, s.GameController.EndGameFinished);
                    s.Director.duration = end + 8;
                };
                break;
            case "622":
                // Five rounds: four tapped, then round 5's four pieces dragged into their slots and the green button.
                Challenges = 5;
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var cc = (Game_622_New_ChallenegeController)s.Controller;
                    // Index 4 is the fifth round; the Move conditions below test
                    // CurrentChallengeId == 5 and the keyboard fills list 5.
                    var info = cc.ChallengeInfoHolder[4];
                    var data = info.ChallangeData;
                    // The round's own board replaces the common one.
                    foreach (var o in info.OptionInfoHolder)
                        o.InteractionObject.transform.parent.gameObject.SetActive(false);
                    var round = s.Make("Opp5");
                    // Slots and containers keep their runtime fields empty, as the scene has them.
                    var slots = Enumerable.Range(0, 4).Select(k => Bare(round, "C5_Slot" + k, new Vector2(400 + 3 * k, 4), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Game_622_new_TargetManager))).ToArray();
                    var green = s.Make("C5_GreenButton", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LineRenderer), typeof(TransformAnimation), typeof(Animator), typeof(Game_622_New_InteractionManager));
                    s.Make("Glow", typeof(SpriteRenderer)).transform.parent = green.transform;
                    green.transform.parent = round.transform;
                    Scene.Place(green, new Vector2(395, 0));
                    // The green button is option 0 and the pieces are options 1 to 4, all with the
                    // failed prompt's time as their interaction time.
                    var options = new List<OptionDataContainer> { Option(green, 0, "GameOptionsOS", Game_622_New_InteractionManager.InteractioObjType.greenButton, data.ChallangeFailedPromptTime) };
                    var containers = new List<Game_622_new_ContainerScript>();
                    for (int k = 0; k < 4; k++)
                    {
                        var container = Bare(round, "C5_Container" + k, new Vector2(400 + 3 * k, -6), typeof(BoxCollider2D), typeof(Game_622_new_ContainerScript));
                        container.tag = "GameOptions";
                        containers.Add(container.GetComponent<Game_622_new_ContainerScript>());
                        var piece = s.Make("C5_Piece" + k, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LineRenderer), typeof(TransformAnimation), typeof(Animator), typeof(Game_622_New_InteractionManager));
                        piece.transform.parent = container.transform;
                        Scene.Place(piece, container.transform.position);
                        var option = Option(piece, k + 1, "GameOptionsDD", Game_622_New_InteractionManager.InteractioObjType.OptionDD, data.ChallangeFailedPromptTime);
                        // Every piece lists all four slots as targets, with only the slot of the
                        // same index k marked correct.
                        option.TargetObjData = slots.Select((t, j) => new TargetObjData { TargetObject = t, IsCorrectTarget = j == k }).ToArray();
                        options.Add(option);
                        slots[k].GetComponent<Game_622_new_TargetManager>().correctObj = piece;
                        // Copied into a loop-local so the Move's To lambda keeps this round's
                        // slot.
                        var slot = slots[k];
                        Moves.Add(new Move { Item = piece, To = () => slot.transform.position, When = () => s.GameController.CurrentChallengeId == 5 && StaticGameValues.CanClickGameOptions && s.TimeLine.isTimelinePaused && Usable(piece) });
                    }
                    info.OptionInfoHolder = options;
                    Scene.Set(cc, "opp5Obj", round);
                    Scene.Set(cc, "greenButtonOpp5", green);
                    Scene.Set(cc, "targetObj", slots);
                    cc.game_622_New_TargetManagers = slots.Select(t => t.GetComponent<Game_622_new_TargetManager>()).ToArray();
                    // The round starts inactive, so Usable is false for its pieces until something
                    // activates it.
                    round.SetActive(false);
                    // The round's timeline: the button prompt once every slot is filled, the reward at the failed
                    // prompt's time, a wrong confirm's segment at the special animation's.
                    s.Director.AddSignal(data.ChallangeAutoCompleteTime + 0.3, cc.PromptFinished);
                    s.Director.AddSignal(data.ChallangeFailedPromptTime + 0.3, cc.CorrectAnswerFinished);
                    s.Director.AddSignal(data.ChallengeSpecialAnimTime + 0.3, cc.IncorrectAnswerFinished);
                    if (s.Keyboard != null)
                    {
                        var manager = s.Make("Containers", typeof(Game_622_new_ContainerManager)).GetComponent<Game_622_new_ContainerManager>();
                        manager.game_622_GameContainerScripts = containers.ToArray();
                        ((Game_622_Keyboard_Accessibility)s.Keyboard)._ContainerManger = manager;
                        // Keyboard list 5 holds the green button first, then the four pieces in
                        // order.
                        s.Keyboard.currentChallenge[5] = Scene.Iteration(options.Select(o => o.InteractionObject));
                    }
                };
                break;
            case "629":
                // The end segment brings out an item to put on the shelf; the game waits five seconds for it (or until
                // it is dropped there), then jumps to its end animation at 817.
                Dress = s =>
                {
                    earlier?.Invoke(s);
                    var cc = (Game_629_Challenge_Controller)s.Controller;
                    // Fixed end time: the item appears at 800.2, the end animation signal is at
                    // 817 and the game finishes at 818, inside a duration of 819.
                    const float end = 800;
                    s.GameController.GameData.EndGameStartTimeOnTimeline = end;
                    var shelf = s.Make("Shelf", typeof(SpriteRenderer), typeof(BoxCollider2D));
                    Scene.Place(shelf, new Vector2(-6, 3));
                    Scene.Set(cc, "shelf", shelf);
                    var item = s.Make("EndItem", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LineRenderer), typeof(Game_629_EndSequencePlay));
                    item.tag = "ExtraOptionsDD";
                    Scene.Place(item, new Vector2(-1.78f, -0.66f));
                    Scene.Set(item.GetComponent<Game_629_EndSequencePlay>(), "target", shelf);
                    // Inactive until the end + 0.2 signal, so Usable keeps its Move from firing
                    // earlier.
                    item.SetActive(false);
                    Moves.Add(new Move { Item = item, To = () => shelf.transform.position, When = () => cc.isObjectPlaced && Usable(item) });
                    s.Director.AddSignal(end + 0.2, () =>
                    {
                        item.SetActive(true);
                        cc.EndSequenceStart();
                    });
                    s.Director.AddSignal(817, cc.EndAnimationForEndSequneceStarts);
                    s.Director.AddSignal(818, s.GameController.EndGameFinished);
                    s.Director.duration = 819;
                    if (s.Keyboard != null)
                    {
                        Scene.Set(s.Keyboard, "isAnyColliderObjHasDiffScript", true);
                        // Only the item is reachable by keys during the end.
                        EndList(s, new[] { item });
                    }
                };
                break;
        }
    }

    /// <summary>Adds moves that run one after another: each waits until the one before it has run.</summary>
    void InOrder(IEnumerable<Move> moves)
    {
        // The first move's predecessor is null, so it waits only on its own condition.
        Move previous = null;
        foreach (var move in moves)
        {
            var after = previous;
            var when = move.When;
            // Rewrites each move's When in place, capturing the previous move and the old
            // condition per iteration; a move becomes eligible once its predecessor has left
            // Moves.
            move.When = () => !Moves.Contains(after) && when();
            Moves.Add(previous = move);
        }
    }

    /// <summary>
    /// Requires a Collider2D on the object, since GetComponent's result is used without a check; an
    /// inactive parent also makes this false.
    /// </summary>
    static bool Usable(GameObject go) => go.activeInHierarchy && go.GetComponent<Collider2D>().enabled;

    /// <summary>Keys reach the end's objects: the end list (the last) holds them.</summary>
    static void EndList(Scene s, IEnumerable<GameObject> objects)
    {
        // The last keyboard list is Count - 1; its contents are replaced, not appended to.
        if (s.Keyboard != null)
            s.Keyboard.currentChallenge[s.Keyboard.currentChallenge.Count - 1] = Scene.Iteration(objects);
    }

    /// <summary>Keys reach the objects in keyboard list c, after the list's own objects.</summary>
    static void KeysReach(Scene s, int c, params GameObject[] objects) =>
        s.Keyboard.currentChallenge[c] = Scene.Iteration(s.Keyboard.currentChallenge[c].iteration.Select(o => o.currentOption).Concat(objects));

    /// <summary>An object made outside the blank pass, so its empty fields stay empty.</summary>
    static GameObject Bare(GameObject parent, string name, Vector2 at, params Type[] components)
    {
        // Created with new GameObject instead of s.Make; a SpriteRenderer gets an empty Sprite so
        // sprite-based sizing has something to read.
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        foreach (var type in components)
            go.AddComponent(type);
        if (go.GetComponent<SpriteRenderer>() != null)
            go.GetComponent<SpriteRenderer>().sprite = new Sprite();
        Scene.Place(go, at);
        return go;
    }

    /// <summary>
    /// Sets the object's tag and interaction type and marks every option correct and staying
    /// visible; the object needs a SpriteRenderer, whose sprite becomes the option's sprite.
    /// </summary>
    static OptionDataContainer Option(GameObject go, int id, string tag, Game_622_New_InteractionManager.InteractioObjType type, float time)
    {
        go.tag = tag;
        go.GetComponent<Game_622_New_InteractionManager>().interactioObjType = type;
        return new OptionDataContainer
        {
            InteractionObject = go,
            InteractionOptionData = new InteractionOptionData { OptionId = id, IsCorrect = true, ShouldStayVisible = true, InteractionTimeOnTimeline = time, OptionSprite = go.GetComponent<SpriteRenderer>().sprite },
        };
    }
}
