using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the engine's part for the first scene, Loader. It makes the scene active, creates its
/// root object with the Loader, ProgressBar and TextMesh as the scene holds them, and runs frames until the
/// Menu scene is active and the Loader has destroyed itself, printing each loading tip as it appears. It then
/// creates what the Menu scene holds, the menu audio, the info bar and the menu, and runs frames until the menu
/// has shown its first screen.
/// </summary>
public static class Program
{
    public static int Main()
    {
        try
        {
            Boot(Console.WriteLine);
            Console.WriteLine("cash " + PlayerData.Cash + ", gold " + PlayerData.PremiumCurrency + ", fuel " + PlayerData.Fuel
                + " of " + PlayerData.MaxFuel + ", level " + PlayerData.Level + ", session " + GameSessionInfo.sessionNumber);
            Console.WriteLine("menu opened on " + (MenuControl.instance.initialNameWindow.IsActive() ? "the name window"
                : "the " + Object.FindObjectOfType<Pane>().type + " pane"));
            Engine.SendApplicationQuit();
            return 0;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("The game did not start: " + e);
            return 1;
        }
    }

    /// <summary>Runs the Loader scene until the menu, telling each new tip to onTip, then the menu until its first screen.</summary>
    public static void Boot(Action<string> onTip)
    {
        Engine.Reset();
        SceneManager.LoadScene("Loader");
        var root = new GameObject("Loader");
        root.SetActive(false);
        var label = new GameObject("WaitLabel").AddComponent<TextMesh>();
        var bar = new GameObject("ProgressBar").AddComponent<ProgressBar>();
        label.transform.parent = root.transform;
        bar.transform.parent = root.transform;
        Loader loader = root.AddComponent<Loader>();
        loader.waitLabel = label;
        loader.bar = bar;
        root.SetActive(true);

        Action<TextMesh, string> tipShown = (mesh, text) => { if ((object)mesh == label) onTip(text); };
        Engine.TextSet += tipShown;
        try
        {
            if (!Engine.RunUntil(() => loader == null && SceneManager.GetActiveScene().name == "Menu", 1f / 30f, 3000))
            {
                throw new TimeoutException("the menu was not reached in 100 seconds of frames");
            }
        }
        finally
        {
            Engine.TextSet -= tipShown;
        }

        Object.Instantiate(Resources.Load<MenuAudio>("Prefabs/MenuAudio"));
        Object.Instantiate(Resources.Load<Menu.PlayerInfo.InfoBar>("Prefabs/InfoBar"));
        Object.Instantiate(Resources.Load<MenuControl>("Prefabs/Menu"));
        Engine.RunFrame(1f / 30f);
        if (!Engine.RunUntil(() => MenuControl.InputEnabled, 1f / 30f, 300))
        {
            throw new TimeoutException("the menu showed no screen in 10 seconds of frames");
        }
    }
}
