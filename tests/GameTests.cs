/*
 * Drives the example scenes through the stub engine one 1/60 s frame at a time and checks what the
 * scripts do to objects, the HUD text, Animator bools, time scale and console output. Load
 * rebuilds a scene and Play feeds input for a number of frames, while Find, At and Put reach
 * objects by name. The engine keeps its state in statics, so the tests run one after another and
 * each starts by loading a scene, which clears the last test's objects, coroutines, invokes and
 * contacts.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game played through the example's scenes frame by frame.</summary>
public class GameTests
{
    static readonly KeyCode[] Click = [KeyCode.Mouse0];

    static void Load(string scene)
    {
        Scenes.Register();
        // timeScale is static and a scene load leaves it alone, so a test that paused would
        // otherwise leave the next one frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
        // LoadScene only records the name; this frame builds the scene at its start and then runs
        // Awake, Start and Update on it.
        Play();
    }

    static void Play(int frames = 1, KeyCode[] keys = null, float mouseX = 0, float mouseY = 0, string pointer = null)
    {
        for (var i = 0; i < frames; i++)
        {
            // The same keys on each frame count as held, not pressed: GetKeyDown is true only on
            // the first of them, so a click needs a frame without Mouse0 before it.
            Input.Set(keys ?? [], mouseX, mouseY, pointer);
            Engine.Frame();
        }
    }

    /// <summary>
    /// Finds inactive objects too, and gives null once an object has been destroyed or its scene
    /// replaced.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
    static Vector3 At(string name) => Find(name).transform.position;
    static void Put(string name, float x, float z) => Find(name).transform.position = new Vector3(x, 1, z);
    static bool Animator(string name, string parameter) => Find(name).GetComponent<Animator>().GetBool(parameter);
    static string Hud => Find("TextoVida").GetComponent<TextMeshProUGUI>().text;
    static Player Player => Find("Player").GetComponent<Player>();

    [Fact]
    public void CreditosAndVolverSwapThePanels()
    {
        Load("Menu");
        Assert.True(Find("MenuPanel").activeSelf);
        Assert.False(Find("CreditosPanel").activeSelf);
        Play(keys: Click, pointer: "Creditos");
        Assert.False(Find("MenuPanel").activeSelf);
        Assert.True(Find("CreditosPanel").activeSelf);
        // This frame with no keys releases Mouse0, so the next click is a new press.
        Play();
        Play(keys: Click, pointer: "Volver");
        Assert.True(Find("MenuPanel").activeSelf);
        Assert.False(Find("CreditosPanel").activeSelf);
    }

    [Fact]
    public void ContinuarLoadsEntorno()
    {
        Load("Menu");
        Play(keys: Click, pointer: "Continuar");
        Assert.NotNull(Find("Player"));
        // Passes within the click's single frame because Frame ends by carrying out any load
        // requested during it.
        Assert.Null(Find("MenuPanel"));
    }

    [Fact]
    public void SalirQuits()
    {
        var quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Load("Menu");
        Play(keys: Click, pointer: "Salir");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void ButtonsShowTheirSelectedSpriteWhileHovered()
    {
        Load("Menu");
        foreach (var button in new[] { "Continuar", "Creditos", "Salir" })
        {
            Play(pointer: button);
            Assert.Equal(button + "Seleccionado", Find(button).GetComponent<Image>().sprite.name);
            Play();
            Assert.Equal(button, Find(button).GetComponent<Image>().sprite.name);
        }
    }

    [Fact]
    public void FondoSpinsAboutZ()
    {
        Load("Menu");
        var before = Find("Fondo").transform.localEulerAngles.z;
        Play(60);
        // 60 frames are one second, so Fondo is expected to turn about 1.05 degrees about z each
        // second.
        Assert.Equal(1.05, Find("Fondo").transform.localEulerAngles.z - before, 0.01);
    }

    [Fact]
    public void PlayerWalksAndSprints()
    {
        Load("Entorno");
        Play(60, [KeyCode.W]);
        // One second with W held at baseSpeed 5 gives z 5; a second with D and LeftShift at sprint
        // 10 then gives x 10.
        Assert.Equal(5, At("Player").z, 0.01);
        Play(60, [KeyCode.D, KeyCode.LeftShift]);
        Assert.Equal(10, At("Player").x, 0.01);
    }

    [Fact]
    public void MouseTurnsThePlayerAndTiltsTheCamera()
    {
        Cursor.visible = true;
        Load("Entorno");
        // Load alone must hide the cursor and switch to full screen at the stub's fixed 1920 by
        // 1080.
        Assert.False(Cursor.visible);
        Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
        Play(mouseX: 27, mouseY: -3);
        // One frame of mouse X 27 is expected to turn the player 90 degrees, and mouse Y -3 to
        // tilt the camera 10 degrees about x.
        Assert.Equal(90, Find("Player").transform.eulerAngles.y, 0.01);
        Assert.Equal(10, Find("Camera").transform.localEulerAngles.x, 0.01);
    }

    [Fact]
    public void CameraTiltStaysWithinMinAndMaxAngle()
    {
        Load("Entorno");
        Play(mouseY: -100);
        Assert.Equal(45, Find("Camera").transform.localEulerAngles.x, 0.01);
        Play(mouseY: 100);
        // The upward limit reads 330 because Euler angles come back in 0 to 360, so -30 shows as
        // 330.
        Assert.Equal(330, Find("Camera").transform.localEulerAngles.x, 0.01);
    }

    [Fact]
    public void TwoShotsAtAnEnemyKillIt()
    {
        Load("Entorno");
        // The first click falls on the scene's 33rd frame, 0.55 s in, with EnemigoMele straight
        // ahead of the camera at z 40.
        Play(31);
        Play(keys: Click);
        // 36 frames, 0.6 s, separate the two presses here, against 13 frames, about 0.22 s, in the
        // next test.
        Play(35);
        Play(keys: Click);
        Assert.True(Animator("EnemigoMele", "Muerto"));
    }

    [Fact]
    public void AClickWithinHalfASecondOfAShotIsDropped()
    {
        Load("Entorno");
        Play(31);
        Play(keys: Click);
        Play(12);
        Play(keys: Click);
        Assert.False(Animator("EnemigoMele", "Muerto"));
    }

    [Fact]
    public void PistolaShowsTheShotForOneSecondAndFiresAgainAfterRelease()
    {
        Load("Entorno");
        Play(keys: Click);
        Assert.True(Animator("Pistola", "Disparo"));
        // Mouse0 stays held for 61 more frames, still one press; just over a second after the
        // shot, Disparo is expected to be off.
        Play(61, Click);
        Assert.False(Animator("Pistola", "Disparo"));
        Play();
        Play(keys: Click);
        Assert.True(Animator("Pistola", "Disparo"));
    }

    [Fact]
    public void MeleFollowsThePlayerInSightAndAttacks()
    {
        Load("Entorno");
        Put("Player", 0, 20);
        Play();
        Assert.True(Animator("EnemigoMele", "Seguir"));
        Play(60);
        Assert.InRange(At("EnemigoMele").z, 37.9, 38.1);
        Put("Player", 0, At("EnemigoMele").z - 1.5f);
        Play(100);
        Assert.True(Animator("EnemigoMele", "Atacar"));
        // Two RecibirDanioMele calls bring HP to 50% in another test, so 75% means one melee hit
        // landed.
        Assert.Equal("HP 75%", Hud);
    }

    [Fact]
    public void RangoStopsTenOffAndTheBossTwoAndEachTakesItsDamage()
    {
        Load("Entorno");
        Put("Player", 25, 0);
        Play(200);
        // Each enemy starts 15 units from the player; the ranged one is expected to halt 10 to 11
        // away and the Boss 2 to 3 away.
        Assert.InRange(Vector3.Distance(At("EnemigoRango"), At("Player")), 10, 11);
        Assert.Equal("HP 90%", Hud);
        Load("Entorno");
        Put("Player", -25, 0);
        Play(400);
        Assert.InRange(Vector3.Distance(At("Boss"), At("Player")), 2, 3);
        Assert.Equal("HP 55%", Hud);
    }

    [Fact]
    public void EnemiesStayIdleWithoutSightOrWithAnotherTag()
    {
        Load("Entorno");
        // Muro's default 1 by 1 by 1 box at z 30, height 0.5 to 1.5, lies between the player at z
        // 20 and EnemigoMele at z 40.
        new GameObject("Muro").AddComponent<BoxCollider>().transform.position = new Vector3(0, 1, 30);
        var other = new GameObject("Otro") { tag = "Enemigo" };
        other.transform.position = new Vector3(0, 1, 15);
        other.AddComponent<Rigidbody>();
        // Otro stands 5 from the player, has no Animator and is tagged Enemigo; its private
        // currState is read by reflection.
        var script = other.AddComponent<EnemyScript>();
        Put("Player", 0, 20);
        Play(30);
        Assert.False(Animator("EnemigoMele", "Seguir"));
        Assert.Equal(EnemyState.Idle, typeof(EnemyScript).GetField("currState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script));
    }

    [Fact]
    public void DeadEnemiesGoAfterTwoSecondsAndTheBossTakesTenHitsAndReloads()
    {
        var console = Console.Out;
        var output = new StringWriter();
        // Console output is captured because the stub's AudioSource.Play prints "sound:" and the
        // object's name.
        Console.SetOut(output);
        Load("Entorno");
        var mele = Find("EnemigoMele").GetComponent<EnemyScript>();
        mele.RecibirGolpe();
        mele.RecibirGolpe();
        Assert.True(Animator("EnemigoMele", "Muerto"));
        Console.SetOut(console);
        Assert.Contains("sound: EnemigoMele", output.ToString());
        var facing = Find("EnemigoMele").transform.forward;
        Put("Player", 20, 0);
        Play();
        // The dead enemy must not turn toward the player, who has moved to (20, 1, 0); after 120
        // more frames, two seconds, it is expected to be gone.
        Assert.Equal(facing, Find("EnemigoMele").transform.forward);
        Play(120);
        Assert.Null(Find("EnemigoMele"));

        var player = Find("Player");
        var boss = Find("Boss").GetComponent<EnemyScript>();
        for (var hit = 1; hit <= 10; hit++)
        {
            Assert.False(Animator("Boss", "Muerto"));
            boss.RecibirGolpe();
        }
        Assert.True(Animator("Boss", "Muerto"));
        Play(121);
        // A new Player object shows the scene was reloaded after the Boss died.
        Assert.NotSame(player, Find("Player"));
    }

    [Fact]
    public void HudShowsHealthAndTheSadFaceAtFifty()
    {
        Load("Entorno");
        Assert.Equal("HP 100%", Hud);
        Assert.True(Find("CaraContenta").activeSelf);
        Player.RecibirDanioMele();
        Player.RecibirDanioMele();
        Play();
        Assert.Equal("HP 50%", Hud);
        Assert.False(Find("CaraContenta").activeSelf);
        Assert.True(Find("CaraTriste").activeSelf);
    }

    [Fact]
    public void MedkitHealsTwentyUpToAHundredAndGoes()
    {
        Load("Entorno");
        Player.RecibirDanioMele();
        Put("Player", 3, -3);
        Play(2);
        // One melee hit leaves 75 and the kit adds 20 for 95; after a ranged hit the heal stops at
        // 100.
        Assert.Equal("HP 95%", Hud);
        Assert.Null(Find("Botiquin"));
        Load("Entorno");
        Player.RecibirDanioRango();
        Put("Player", 3, -3);
        Play(2);
        Assert.Equal("HP 100%", Hud);
    }

    [Fact]
    public void MedkitTurnsTowardThePlayer()
    {
        Load("Entorno");
        // From the kit at (3, 1, -3), the player at (0, 1, 0) lies toward -x and +z; after the
        // move to (6, 1, -6) it lies toward +x and -z.
        Assert.True(Find("Botiquin").transform.forward.x < 0 && Find("Botiquin").transform.forward.z > 0);
        Put("Player", 6, -6);
        Play();
        Assert.True(Find("Botiquin").transform.forward.x > 0 && Find("Botiquin").transform.forward.z < 0);
    }

    [Fact]
    public void PuertaRisesWhileThePlayerIsInsideAndSinksWhenHeLeaves()
    {
        Load("Entorno");
        // At (0, 1, -6) the player's box sits inside the door trigger, which spans z -6.5 to -5.5;
        // at the origin it is outside.
        Put("Player", 0, -6);
        Play(120);
        Assert.True(At("Puerta").y > 9.5);
        Put("Player", 0, 0);
        Play(120);
        Assert.True(At("Puerta").y < 5.5);
    }

    [Fact]
    public void EscapePausesAndResumesAndNothingMovesWhilePaused()
    {
        Load("Entorno");
        Put("Player", 0, 20);
        Play(keys: [KeyCode.Escape]);
        Assert.Equal(0, Time.timeScale);
        Play(60, [KeyCode.W]);
        // With timeScale 0, deltaTime is 0, so neither the held W nor the enemy 20 units from the
        // player moves anything.
        Assert.Equal(20, At("Player").z);
        Assert.Equal(40, At("EnemigoMele").z);
        Play(keys: [KeyCode.Escape]);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PlayerDeathReloadsEntornoWithFullHealth()
    {
        Load("Entorno");
        var player = Find("Player");
        for (var hit = 0; hit < 3; hit++) Player.RecibirDanioBoss();
        Play(2);
        Assert.NotSame(player, Find("Player"));
        Assert.Equal("HP 100%", Hud);
    }
}
