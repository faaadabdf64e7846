/*
 * Builds the two scenes as plain objects in code and hands their build methods to SceneManager by
 * name, so loading a scene runs Menu or Entorno. Set writes the scripts' Inspector fields by name
 * through reflection, and each button's click is wired to a GameManager method. Describe turns any
 * object into one line of text for the host to print.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The engine's part of the scenes "Menu" and "Entorno": only the objects the scripts need,
/// with the Inspector values set as the engine would set them.</summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("Menu", Menu);
        SceneManager.Register("Entorno", Entorno);
    }

    static void Menu()
    {
        Console.WriteLine("scene loaded: Menu");
        var manager = New("GameManager").AddComponent<GameManager>();
        GameObject menu = New("MenuPanel"), creditos = New("CreditosPanel");
        Set(manager, "menu", menu);
        Set(manager, "creditos", creditos);
        New("Fondo", menu).AddComponent<Fondo>();
        // The button's Image keeps the plain sprite, named after the button, and its script gets
        // the selected sprite through a field.
        Set(Button("Continuar", menu, manager.LoadEntorno).AddComponent<BotonContinuar>(), "continuarSeleccionado", new Sprite { name = "ContinuarSeleccionado" });
        Set(Button("Creditos", menu, manager.LoadCreditos).AddComponent<BotonCreditos>(), "creditosSeleccionado", new Sprite { name = "CreditosSeleccionado" });
        Set(Button("Salir", menu, manager.Salir).AddComponent<BotonSalir>(), "salirSeleccionado", new Sprite { name = "SalirSeleccionado" });
        Button("Volver", creditos, manager.LoadMenu);
    }

    static void Entorno()
    {
        Console.WriteLine("scene loaded: Entorno");
        var player = Body("Player", new Vector3(0, 1, 0));
        player.AddComponent<AudioSource>();
        var script = player.AddComponent<Player>();
        Set(script, "baseSpeed", 5f);
        Set(script, "sprint", 10f);
        Set(script, "heal", player.GetComponent<AudioSource>());
        Set(script, "textoVida", New("TextoVida").AddComponent<TextMeshProUGUI>());
        Set(script, "caraContenta", New("CaraContenta"));
        Set(script, "caraTriste", New("CaraTriste"));
        // New sets the position before the parent, and the parent setter keeps the world position,
        // so these are world coordinates: the camera sits at (0, 1.6, 0), 0.6 above the player's
        // origin.
        var camera = New("Camera", player, new Vector3(0, 1.6f, 0), "MainCamera");
        camera.AddComponent<Camera>();
        var pistola = New("Pistola", camera, new Vector3(0.3f, 1.4f, 0.5f));
        pistola.AddComponent<Animator>();
        pistola.AddComponent<Pistola>();

        // Each enemy stands 40 units from the player along a different axis; the strings name the
        // EnemyScript fields that receive its Animator and AudioSource.
        Enemy("EnemigoMele", new Vector3(0, 1, 40), "animatorMele", "PaladinMuerte");
        Enemy("EnemigoRango", new Vector3(40, 1, 0), "animatorRango", "BufonMuerte");
        Enemy("Boss", new Vector3(-40, 1, 0), "animatorBoss", "BossMuerte");

        var botiquin = New("Botiquin", null, new Vector3(3, 1, -3), "Botiquin");
        botiquin.AddComponent<BoxCollider>().isTrigger = true;
        botiquin.AddComponent<Botiquin>();
        var puerta = New("Puerta", null, new Vector3(0, 5, -6));
        var trigger = puerta.AddComponent<BoxCollider>();
        // Centred at (0, 5, -6), the trigger spans x -2 to 2, y -7 to 17 and z -6.5 to -5.5, so a
        // player box at (0, 1, -6) lies inside it.
        trigger.size = new Vector3(4, 24, 1);
        trigger.isTrigger = true;
        puerta.AddComponent<Puerta>();
    }

    static void Enemy(string tag, Vector3 position, string animator, string deathSound)
    {
        var enemy = Body(tag, position);
        var script = enemy.AddComponent<EnemyScript>();
        Set(script, animator, enemy.AddComponent<Animator>());
        Set(script, deathSound, enemy.AddComponent<AudioSource>());
    }

    static GameObject Body(string tag, Vector3 position)
    {
        // The name doubles as the tag, and the 1 by 2 by 1 box makes a body standing at y 1 span y
        // 0 to 2.
        var body = New(tag, null, position, tag);
        body.AddComponent<Rigidbody>();
        body.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        return body;
    }

    static GameObject Button(string name, GameObject panel, UnityAction click)
    {
        var button = New(name, panel);
        button.AddComponent<Image>().sprite = new Sprite { name = name };
        // Engine.Pointer invokes this on a fresh Mouse0 press while Input.pointer names this
        // object.
        button.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(click);
        return button;
    }

    static GameObject New(string name, GameObject parent = null, Vector3 position = default, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = position;
        o.transform.parent = parent?.transform;
        return o;
    }

    /// <summary>
    /// A name the target's type lacks makes GetField return null and SetValue then throws, so these
    /// strings must match the scripts' field names.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    /// <summary>What a screen would show of an object: where it is, its sprite, text and Animator bools.</summary>
    public static string Describe(GameObject o)
    {
        var shown = $"{o.name} at {o.transform.position} rotation {o.transform.eulerAngles}";
        if (o.GetComponent<Image>() is Image image) shown += $" sprite {image.sprite.name}";
        if (o.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) shown += $" text \"{text.text}\"";
        // Only these four parameter names are reported, and only while they are true.
        if (o.GetComponent<Animator>() is Animator animator)
            shown += " animator [" + string.Join(" ", new[] { "Seguir", "Atacar", "Muerto", "Disparo" }.Where(animator.GetBool)) + "]";
        return shown;
    }
}
