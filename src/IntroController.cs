/*
 * Runs the intro as a timed sequence of about 10 seconds. First the tutorial bubble flies up, then
 * the player looks sad, and the box animation shows for 3 seconds. After that, pre-start spawns
 * bubbles, and 3 seconds later EventStart fires and the tutorial popup appears. AutoPass skips the
 * rest of the sequence and starts play at once.
 */
using System.Collections;
using System.Collections.Generic;
using Base.Singleton;
using Gameplay;
using UnityEngine;
using UnityEngine.Events;

public class IntroController : MonoBehaviour
{
    [SerializeField] private LevelController levelController;
    [SerializeField] private GameObject box_Anim;
    [SerializeField] private BubbleTutorial bubble_Tut;
    [SerializeField] private GameObject TutorialPopUp;
    [SerializeField] private UnityEvent EventStart;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(2);
        bubble_Tut.FlyUp();
        yield return new WaitForSeconds(2f);
        Human.Instance.visualCtr.OnSad();
        box_Anim.SetActive(true);
        yield return new WaitForSeconds(3);
        box_Anim.SetActive(false);
        levelController.OnPreStart();
        yield return new WaitForSeconds(3);
        EventStart?.Invoke();
        TutorialPopUp.SetActive(true);
    }

    public void AutoPass()
    {
        box_Anim.SetActive(false);
        // Stops the Start coroutine, so none of its later steps run after the skip.
        StopAllCoroutines();
        EventStart?.Invoke();
        levelController.OnPreStart();
        LevelController.Instance.OnStart();
    }
}
