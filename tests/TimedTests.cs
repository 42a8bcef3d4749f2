/*
 * Checks parts driven by elapsed time alone, and the menu buttons. Each test sets fields directly
 * or through Host.Set, advances the Stage frame loop and asserts on collider, animator, scene and
 * position state. The scene asserts compare SceneManager build indices, so each one depends on the
 * scene that was loaded just before it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The parts that run on time alone: no physics, no keys.
public class TimedTests : Stage
{
    [Fact]
    public void TimedSpikeGoesUpAndDownEveryTimeMaxAfterItsDelay()
    {
        var spike = new GameObject("Spike", typeof(BoxCollider2D), typeof(Animator), typeof(Spike)).GetComponent<Spike>();
        spike.isTimed = true;
        spike.timeMax = 1;
        spike.delay = 0.5f;
        var collider = spike.GetComponent<BoxCollider2D>();
        var animator = spike.GetComponent<Animator>();

        // Delay 0.5 plus timeMax 1 puts the first rise at 1.5 s, between the 1.4 s and 1.6 s
        // checks. The spike comes down again one timeMax later, at 2.5 s.
        Run(1.4f);
        Assert.False(collider.enabled);
        Assert.False(animator.GetBool("Active"));
        Run(0.2f);
        Assert.True(collider.enabled);
        Assert.True(animator.GetBool("Active"));
        Run(0.8f);
        Assert.True(spike.isActive);
        Run(0.2f);
        Assert.False(collider.enabled);
        Assert.False(animator.GetBool("Active"));
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndQuit()
    {
        var menus = new GameObject("Canvas", typeof(Menu), typeof(MenuGameOver), typeof(GameManager), typeof(Cutscene));
        Host.Set(menus.GetComponent<Cutscene>(), ("cena", 4));
        // Starting at scene 2 makes play's move to build index 3 observable.
        SceneManager.LoadScene(2);

        menus.GetComponent<Menu>().play();
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        menus.GetComponent<MenuGameOver>().Continue();
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        menus.GetComponent<Menu>().Creditos();
        Assert.Equal("Creditos", SceneManager.GetActiveScene().name);
        menus.GetComponent<Cutscene>().Cena();
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        menus.GetComponent<Menu>().IrMenu();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        // Cena moves away from scene 0, so the following check shows that Back is what returns to
        // index 0.
        menus.GetComponent<Cutscene>().Cena();
        menus.GetComponent<MenuGameOver>().Back();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.False(Application.quitCalled);
        menus.GetComponent<Menu>().sair();
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void CreditsScrollUpAndGoBackToTheMenuAtHeight50()
    {
        var text = new GameObject("Texto", typeof(Text));
        text.transform.position = new Vector3(0, 44.5f);
        Host.Set(new GameObject("Creditos", typeof(creditosCode)).GetComponent<creditosCode>(), ("a", text));
        SceneManager.LoadScene(3);

        Run(5);
        // The text rises 3 units in 5 s, and the scene is still index 3.
        Assert.Equal(47.5f, text.transform.position.y, 0.1f);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Run(2);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void FunctionTimerRunsTheActionOnceAfterItsTime()
    {
        int runs = 0;
        FunctionTimer.Create(() => runs++, 0.5f);

        Run(0.44f);
        Assert.Equal(0, runs);
        Run(0.1f);
        Assert.Equal(1, runs);
        Run(1);
        // Another full second passes, but runs stays at 1, so the action does not repeat.
        Assert.Equal(1, runs);
    }

    [Fact]
    public void LavaFallsAt2PerSecondDownTo50OnceStarted()
    {
        var lava = new GameObject("Lava", typeof(lava)).GetComponent<lava>();
        lava.transform.position = new Vector3(3, -46);

        Run(1);
        Assert.Equal(-46, lava.transform.position.y);
        lava.comeca();
        Run(1);
        Assert.Equal(-48, lava.transform.position.y, 0.05f);
        Run(2);
        // At 2 units a second the lava would reach -52 after 3 s. It stops at -50, and x keeps its
        // value of 3.
        Assert.Equal(new Vector3(3, -50), lava.transform.position);
    }
}
