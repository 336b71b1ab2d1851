/*
 * Holds a static instance that is set in Awake and cleared in OnDestroy. The first time
 * InputsController is read, it fetches the InputsController on that same GameObject and caches it.
 */
using UnityEngine;

public class GlobalDispenser : MonoBehaviour
{
    public static GlobalDispenser Instance;
    InputsController inputsController;

    public static InputsController InputsController
    {
        get
        {
            if (Instance.inputsController == null)
            {
                Instance.inputsController = Instance.GetComponent<InputsController>();
            }

            return Instance.inputsController;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }
}
