// The host's part of Unity: builds the game's one scene from the real classes on the engine
// stand-in, an object for each one that the scripts' fields name, wired as the scripts read them.
// Engine scenes are not written; sprites are blank placeholders with names.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the Game scene from plain objects each time that scene loads. Build makes every object
/// through Obj or Add, which parent it, place it at a local x and y, set whether it is active and
/// file it under its name, and then hands the objects to the fields of the game's scripts. Find
/// later looks objects up by that name, and content is kept for the host's scroll drag. Host
/// registers Build as the scene's builder and the scene loads at the end of a frame, so every field
/// is set before the scripts' Awake and Start run in a later frame. Objects are created in the
/// order Build adds them, and PlayerLoop and FindObjectOfType go through them in that order.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The key under which Host.Start registers Build, and the scene it then loads.
    /// </summary>
    public const string Name = "Game";

    /// <summary>
    /// Each object Obj has made since the last Clear, keyed by its name; Dictionary.Add throws on a
    /// repeated name, so every name Build uses must differ, as the numbered ones such as Girl0Slot1
    /// and Dog0Piece1 do.
    /// </summary>
    static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

    /// <summary>The collection's scrolled row; the host moves it as a scroll view would.</summary>
    public static Transform content { get; private set; }

    /// <summary>
    /// An unknown name gives null rather than throwing; Host prints unknown name for it, and
    /// Argument turns it into a failed click argument.
    /// </summary>
    public static GameObject Find(string name) => named.TryGetValue(name, out GameObject found) ? found : null;

    public static void Build()
    {
        // Without this, a second load of the scene would find the first build's names still filed,
        // and the first Obj call would throw.
        named.Clear();
        Add<Camera>("MainCamera", null);
        GameManager gameManager = Add<GameManager>("GameManager", null);
        Add<Admob_Runner>("Admob", null).isTesting = true;
        LoadingManager loading = Add<LoadingManager>("LoadingManager", null);
        Animator blackPanel = Add<Animator>("BlackPanel", null);
        // Created inactive and shared: the stages, the collection and all ten mini-games hold this
        // one object, so showing it from one place shows it for all.
        GameObject tutorial = Add<Animator>("Tutorial", null, false).gameObject;

        // The same girls array goes to Stage2, Stage3 and the collection, so girl i is the very
        // same Sprite in each; dogs and prizes are shared the same way between Stage3 and the
        // collection.
        Sprite[] girls = Sprites("girl", 5), dogs = Sprites("dog", 5), prizes = Sprites("prize", 15);

        loading.LoadingWindow = Obj("LoadingWindow", null);
        loading.LoadBarImage = Add<Image>("LoadBarImage", loading.LoadingWindow.transform);
        // An Image starts full, so the bar is emptied here; fillAmount is clamped to 0..1.
        loading.LoadBarImage.fillAmount = 0;
        loading.NoNetwork = Obj("NoNetwork", loading.LoadingWindow.transform, false);
        loading.BlackPanel = blackPanel;

        // The three stages start inactive, so none of their behaviours runs until something
        // activates them.
        Stage1 stage1 = Add<Stage1>("Stage1", null, false);
        Transform s1 = stage1.transform;
        stage1.GroundAnim = Add<Animator>("GroundAnim", s1);
        stage1.EggAnimator = Add<Animator>("EggAnimator", s1);
        stage1.Ground2 = Obj("Ground2", s1).transform;
        // Car1 to Car3, each an inactive object with an Animator under Stage1.
        stage1.Cars = Enumerable.Range(1, 3).Select(i => Add<Animator>("Car" + i, s1, false).gameObject).ToArray();
        // No clip moves the ground here, so the building stands where the car reaches it.
        stage1.BuildObj = Obj("BuildObj", s1, false, 0.5f);
        stage1.IndicatorProgress = Add<Image>("IndicatorProgress", s1);
        stage1.IndicatorProgress.fillAmount = 0;
        stage1.StarParticle = Add<ParticleSystem>("StarParticle", s1);
        stage1.MotorSound = Add<AudioSource>("MotorSound", s1);
        stage1.Tutorial = tutorial;
        stage1.BlackPanel = blackPanel;

        Stage2 stage2 = Add<Stage2>("Stage2", null, false);
        Transform s2 = stage2.transform;
        stage2.ButtonStart = Add<Animator>("ButtonStart", s2).gameObject;
        stage2.Box = Add<Animator>("Box", s2, false).gameObject;
        stage2.Trail = Obj("Trail", s2, false);
        stage2.OpenedBox = Obj("OpenedBox", s2, false);
        // A child of Box, so it is active in hierarchy only while both Box and Stage2 are.
        stage2.CutImage = Add<Image>("CutImage", stage2.Box.transform);
        stage2.CutImage.fillAmount = 0;
        stage2.GirlImage = new[] { Add<Image>("GirlImage0", stage2.OpenedBox.transform), Add<Image>("GirlImage1", stage2.OpenedBox.transform) };
        stage2.AllGirlSprite = girls;
        stage2.CutSound = Add<AudioSource>("CutSound", s2);
        stage2.Tutorial = tutorial;

        Stage3 stage3 = Add<Stage3>("Stage3", null, false);
        Transform s3 = stage3.transform;
        stage3.EggBoxAnim = Add<Animator>("EggBox", s3);
        // Egg1 to Egg6 hang under the egg box, so they move with it.
        stage3.Eggs = Enumerable.Range(1, 6).Select(i => Obj("Egg" + i, stage3.EggBoxAnim.transform)).ToArray();
        stage3.OpenEggBG = Add<Animator>("OpenEggBG", s3);
        stage3.OpenedEgg = Add<Animator>("OpenedEgg", s3, false).gameObject;
        Transform egg = stage3.OpenedEgg.transform;
        stage3.Wrapper = Add<Image>("Wrapper", egg);
        stage3.FrontWallEgg = Add<Image>("FrontWallEgg", egg);
        stage3.BackWallEgg = Add<Image>("BackWallEgg", egg);
        stage3.LightGoldEgg = Add<Image>("LightGoldEgg", egg);
        stage3.MiniBox = Add<Animator>("MiniBox", s3, false).gameObject;
        stage3.CollectionButton = Add<Animator>("CollectionButton", s3).gameObject;
        stage3.ButtonsDLC = Add<Animator>("ButtonsDLC", s3, false).gameObject;
        stage3.CompliteObj = Add<Animator>("CompliteObj", s3, false).gameObject;
        stage3.CompliteObjImagePrise = Add<Image>("CompliteObjImagePrise", stage3.CompliteObj.transform);
        // The names run from wrapper 0 to wrapper 3; the back wall set has three sprites where the
        // other sets have four.
        stage3.WrapperSprite = Sprites("wrapper", 4);
        stage3.GoldWrapperSprite = Sprites("gold wrapper", 4);
        stage3.FrontWallEggSprite = Sprites("front wall", 4);
        stage3.BackWallEggSprite = Sprites("back wall", 3);
        stage3.OtherPrize = prizes;
        stage3.GirlsSprite = girls;
        stage3.DogSprite = dogs;
        stage3.SparksSound = Add<AudioSource>("SparksSound", s3);
        stage3.SelSound = Add<AudioSource>("SelSound", s3);
        stage3.BlackPanel = blackPanel;
        stage3.Tutorial = tutorial;

        // The ten mini-games sit under this object inside the inactive Stage3, so they can run
        // only once Stage3 and their own objects are active.
        Transform miniGames = Add<AudioSource>("MiniGames", s3).transform;
        // GirlsGame0 to GirlsGame4, then DogGame0 to DogGame4, each built inactive.
        stage3.GirlsGame = Enumerable.Range(0, 5).Select(i => GirlsGame(i, miniGames, tutorial)).ToArray();
        stage3.DocsGame = Enumerable.Range(0, 5).Select(i => DogGame(i, miniGames, tutorial)).ToArray();

        CollectionManager collection = Add<CollectionManager>("Collection", null, false);
        // content starts 400 to the left, and window i sits at 400 + 800 i inside it, so Window0
        // is at x 0 in the collection, Window1 at 800 and Window4 at 3200; dragging content 800 to
        // the left puts the next window where the last one was.
        collection.content = content = Obj("content", collection.transform, true, -400).transform;
        collection.AllWindow = Enumerable.Range(0, 5).Select(i => Add<Animator>("Window" + i, content, true, 400 + 800 * i).gameObject).ToArray();
        collection.Girls = Images("Girls", girls, i => collection.AllWindow[0]);
        collection.Dogs = Images("Dogs", dogs, i => collection.AllWindow[1]);
        // Prizes go five to a window: 0 to 4 in Window2, 5 to 9 in Window3 and 10 to 14 in
        // Window4. All the girls go in Window0 and all the dogs in Window1.
        collection.OtherPrize = Images("OtherPrize", prizes, i => collection.AllWindow[2 + i / 5]);
        collection.BlackPanel = blackPanel;
        collection.EggBox = stage3.EggBoxAnim.gameObject;
        collection.Tutorial = tutorial;

        // Both stages hold the same collection object.
        stage1.Collection = stage3.CollectionObj = collection.gameObject;
        stage3.colManager = collection;
        gameManager.Stages = new[] { stage1.gameObject, stage2.gameObject, stage3.gameObject };
        gameManager.BlackPanel = blackPanel;
        loading.Stage1 = stage1.gameObject;
    }

    /// <summary>Slots two units apart, each with a part below it that shows the slot's sprite.</summary>
    static GameObject GirlsGame(int number, Transform parent, GameObject tutorial)
    {
        GirlsGame game = Add<GirlsGame>("GirlsGame" + number, parent, false);
        // The Animator shares the game's object, so GetComponent on that object finds it.
        game.gameObject.AddComponent<Animator>();
        Sprite[] sprites = Sprites("girl " + number + " part", 3);
        // For k from 0 to 2, slot k and part k both show sprites[k] at x -2, 0 or 2; PartsObj
        // keeps the slots' objects and Parts keeps the parts' transforms.
        game.PartsObj = Enumerable.Range(0, 3).Select(k => Part("Girl" + number + "Slot" + k, game.transform, -2 + 2 * k, 2, sprites[k])).ToArray();
        game.Parts = Enumerable.Range(0, 3).Select(k => Part("Girl" + number + "Part" + k, game.transform, -2 + 2 * k, -2, sprites[k]).transform).ToArray();
        game.Tutorial = tutorial;
        return game.gameObject;
    }

    /// <summary>
    /// Makes an Image at local x, y that shows the sprite, and returns its object; callers take the
    /// Transform or the Image from that object.
    /// </summary>
    static GameObject Part(string name, Transform parent, float x, float y, Sprite sprite)
    {
        Image image = Add<Image>(name, parent, true, x, y);
        image.sprite = sprite;
        return image.gameObject;
    }

    /// <summary>
    /// Lays four pieces in a two-by-two grid, where k % 2 gives x and k / 2 gives y, so pieces 0 to
    /// 3 sit at (0,0), (1,0), (0,1) and (1,1). No field is set to the pieces; they are reached only
    /// as the game's children.
    /// </summary>
    static GameObject DogGame(int number, Transform parent, GameObject tutorial)
    {
        DogGame game = Add<DogGame>("DogGame" + number, parent, false);
        game.gameObject.AddComponent<Animator>();
        for (int k = 0; k < 4; k++)
            Add<Image>("Dog" + number + "Piece" + k, game.transform, true, k % 2, k / 2).sprite = new Sprite("dog " + number + " piece " + k);
        game.Tutorial = tutorial;
        return game.gameObject;
    }

    /// <summary>
    /// window picks the parent for each index, so a caller can spread one sprite array over several
    /// windows; each Image is named name plus its index, Girls0 to Girls4 for five girls.
    /// </summary>
    static Image[] Images(string name, Sprite[] sprites, System.Func<int, GameObject> window) =>
        sprites.Select((sprite, i) => Part(name + i, window(i).transform, 0, 0, sprite).GetComponent<Image>()).ToArray();

    /// <summary>
    /// A count of 3 with girl 1 part gives girl 1 part 0 to girl 1 part 2; a count of 0 gives an
    /// empty array.
    /// </summary>
    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite(name + " " + i)).ToArray();

    /// <summary>
    /// The object is parented before its local position is set: SetParent keeps the world point, so
    /// setting localPosition afterwards places the object relative to its parent.
    /// </summary>
    static GameObject Obj(string name, Transform parent, bool active = true, float x = 0, float y = 0)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        gameObject.SetActive(active);
        named.Add(name, gameObject);
        return gameObject;
    }

    /// <summary>
    /// Creates the object as Obj does and adds a T to it, so the Transform is the object's first
    /// component and T its second.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true, float x = 0, float y = 0) where T : Component, new() =>
        Obj(name, parent, active, x, y).AddComponent<T>();
}
