/*
 * Sets the level's phases through the bubble controller. Start freezes the bubbles, OnPreStart
 * starts the flight and spawning, OnStart frees the bubbles and OnWin stops them.
 */
using Base.Singleton;
using Gameplay;
using UnityEngine;

public class LevelController : Singleton<LevelController>
{
    [SerializeField] private BubbleController bubbleController;

    void Start()
    {
        bubbleController.OnMove(false);
    }

    public void OnPreStart()
    {
        Human.Instance.OnStartFly();
        bubbleController.OnStartSpawn();
    }

    public void OnStart()
    {
        bubbleController.OnMove(true);
    }

    public void OnWin()
    {
        // In Script mode, Physics2D stops simulating on its own, which freezes 2D physics for the
        // win screen.
        Physics2D.simulationMode = SimulationMode2D.Script;
        UIManager.Instance.OnWin();
        bubbleController.OnMove(false);
    }

    protected override void OnAwake()
    {

    }
}
