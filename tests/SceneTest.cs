using BraroLia;
using BraroLia.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The tests share the engine's static state (scene, PlayerPrefs, Time, singletons).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene and a fresh save, with the process counters reset.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        SceneManager.LoadScene("Game");
        PlayerPrefs.DeleteAll();
        GameController.GlobalKills = 0;
        LANRIDORVariables.instance = null;
        LANRIDOREventManager.instance = null;
        GBNHZshow.Instance.shown.Clear();
        GBNFlurry.Instance.events.Clear();
        Time.timeScale = 1;
        Random.InitState(1);
    }

    protected static GameController StartRound()
    {
        GameController game = Scenes.BuildGame();
        Host.Frame();
        return game;
    }

    protected static GameObject Armed(GameObject holder, int id, int charges)
    {
        WeaponController wc = holder.GetComponent<WeaponController>();
        wc.ChangeWeaponTo(id);
        wc.weapons[id].bulletsInMag = charges;
        return holder;
    }

    protected static void Frames(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.02f) Host.Frame();
    }
}
