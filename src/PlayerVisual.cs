/*
 * Sets the player's mouth sprite from the current emotion and plays named animations. Each On*
 * method picks an emotion, and UpdateEmotion asks mouthReactor for the matching sprite.
 */
using Gameplay;
using System.Threading.Tasks;
using UnityEngine;

public class PlayerVisual : MonoBehaviour
{
    [SerializeField] private Animator animator;

    [SerializeField] private SpriteRenderer mouthRender;

    [SerializeField] private PlayerReactor mouthReactor;

    eEmotion currentEmotion;

    public void OnHappy()
    {
        // Leaves the emotion alone while it is one of the happy faces.
        if (currentEmotion >= eEmotion.happy1 && currentEmotion <= eEmotion.happy3)
            return;

        // The int Random.Range excludes its max, so this gives values 1 to 3, and OnIdle gives 4
        // to 6.
        currentEmotion = (eEmotion)Random.Range(1, 4);
        UpdateEmotion();
    }

    public void OnIdle()
    {
        currentEmotion = (eEmotion)Random.Range(4, 7);
        UpdateEmotion();
    }

    public async void OnSad()
    {
        currentEmotion = eEmotion.sad;

        UpdateEmotion();

        // After one second, this sets an idle face even if another emotion was set in the
        // meantime.
        await Task.Delay(1000);
        OnIdle();

    }

    public void OnSupprise()
    {
        currentEmotion = eEmotion.wow;
        UpdateEmotion();
    }

    void UpdateEmotion()
    {
        mouthRender.sprite = mouthReactor.GetReact(currentEmotion);
    }

    public void PlayAnim(string name)
    {
        animator.Play(name);
    }
}
