using UnityEngine;
using Base.Singleton;

public class TutorialAutoDisable : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Any click starts play. Deactivating this object stops Update, so it fires only once.
        if(Input.GetMouseButtonDown(0))
        {
            LevelController.Instance.OnStart();
            gameObject.SetActive(false);
        }
    }
}
