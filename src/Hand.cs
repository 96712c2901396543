/*
 * Animates a jointed arm, made of this object and a chain of first children, by looping a fixed
 * sequence of local Z rotations with LeanTween. Each step starts one or more tweens and starts the
 * next step through setOnComplete, so the steps run in the order of their callbacks. The
 * thirteenth callback returns to Step1, and the loop runs until DestroyHand removes the object.
 * Each tween takes timeStep, which is 0.1 seconds, or half of it for the faster joint moves.
 */
using UnityEngine;
public class Hand : MonoBehaviour
{
    #region Fields

    GameObject tay2, tay3, tay4, tay5;
    float timeStep = 0.1f;
    int countPassedStep9;

    #endregion
    
    
    
    
    
    // Use this for initialization
    void Awake()
    {
        // LeanTween is initialised here so that it is ready for the tweens started in Start.
        LeanTween.init();
        // Each segment is the first child of the one before it, so the hierarchy must have at
        // least four nested levels under this object, or GetChild throws.
        tay2 = transform.GetChild(0).gameObject;
        tay3 = tay2.transform.GetChild(0).gameObject;
        tay4 = tay3.transform.GetChild(0).gameObject;
        tay5 = tay4.transform.GetChild(0).gameObject;
    }
    void Start()
    {
        Step1();    
    }
    void Step1()
    {
        LeanTween.rotateLocal(this.gameObject, new Vector3(0f, 0f, 0f), timeStep);
        // Only the tay2 tween carries the callback, and at 0.05 seconds it finishes before the 0.1
        // second rotation of this object, so step two can start while this object is still
        // turning.
        LeanTween.rotateLocal(tay2, new Vector3(0f, 0f, -45f), timeStep / 2f).setOnComplete(OnCompleteStep1);
    }
    void OnCompleteStep1()
    {
        LeanTween.rotateLocal(this.gameObject, new Vector3(0f, 0f, 45f), timeStep).setOnComplete(OnCompleteStep2);
        // Each callback prints a message to the console as it starts its step.
        print(EncryptManager.getInstance().decode("VgckFUclRg06UFY="));
    }
    void OnCompleteStep2()
    {
        LeanTween.rotateLocal(tay3, new Vector3(0f, 0f, -45f), timeStep / 2f).setOnComplete(OnCompleteStep3);
        print(EncryptManager.getInstance().decode("VgckFUclRg06UFU="));
    }
    void OnCompleteStep3()
    {
        LeanTween.rotateLocal(this.gameObject, new Vector3(0f, 0f, 90f), timeStep).setOnComplete(OnCompleteStep4);
        print(EncryptManager.getInstance().decode("VgckFUclRg06UFQ="));
    }
    void OnCompleteStep4()
    {
        LeanTween.rotateLocal(tay2, new Vector3(0f, 0f, 0f), timeStep / 2f).setOnComplete(OnCompleteStep5);
        print(EncryptManager.getInstance().decode("VgckFUclRg06UFM="));
    }
    void OnCompleteStep5()
    {
        LeanTween.rotateLocal(tay4, new Vector3(0f, 0f, -45f), timeStep).setOnComplete(OnCompleteStep6);
        print(EncryptManager.getInstance().decode("VgckFUclRg06UFI="));
    }
    void OnCompleteStep6()
    {
        // Both tweens last 0.1 seconds; the callback is attached to the tay2 tween.
        LeanTween.rotateLocal(this.gameObject, new Vector3(0f, 0f, 45f), timeStep);
        LeanTween.rotateLocal(tay2, new Vector3(0f, 0f, -45f), timeStep).setOnComplete(OnCompleteStep7);
        print(EncryptManager.getInstance().decode("VgckFUclRg06UFE="));
    }
    void OnCompleteStep7()
    {
        LeanTween.rotateLocal(tay3, new Vector3(0f, 0f, 0f), timeStep / 2f).setOnComplete(OnCompleteStep8);
        print(EncryptManager.getInstance().decode("VgckFUclRg06UFA="));
    }
    void OnCompleteStep8()
    {
        LeanTween.rotateLocal(tay4, new Vector3(0f, 0f, 45f), timeStep / 2f).setOnComplete(OnCompleteStep9);
        print(EncryptManager.getInstance().decode("VgckFUclRg06UF8="));
    }
    void OnCompleteStep9()
    {
        LeanTween.rotateLocal(this.gameObject, new Vector3(0f, 0f, 0f), timeStep).setOnComplete(OnCompleteStep10);
        print(EncryptManager.getInstance().decode("VgckFUclRg06UF4="));
    }
    void OnCompleteStep10()
    {
        LeanTween.rotateLocal(tay3, new Vector3(0f, 0f, 45f), timeStep);
        LeanTween.rotateLocal(tay4, new Vector3(0f, 0f, 0f), timeStep / 2f).setOnComplete(OnCompleteStep11);
        print(EncryptManager.getInstance().decode("VgckFUclRg06UFZm"));
    }
    void OnCompleteStep11()
    {
        LeanTween.rotateLocal(this.gameObject, new Vector3(0f, 0f, -45f), timeStep).setOnComplete(OnCompleteStep12);
        LeanTween.rotateLocal(tay4, new Vector3(0f, 0f, -45f), timeStep);
        print(EncryptManager.getInstance().decode("VgckFUclRg06UFZn"));
    }
    void OnCompleteStep12()
    {
        LeanTween.rotateLocal(this.gameObject, new Vector3(0f, 0f, -90f), timeStep).setOnComplete(OnCompleteStep13);
        LeanTween.rotateLocal(tay2, new Vector3(0f, 0f, 0f), timeStep);
        print(EncryptManager.getInstance().decode("VgckFUclRg06UFZk"));
    }
    void OnCompleteStep13()
    {
        // Going back to Step1 closes the loop, and Step1 then rotates this object back to 0.
        LeanTween.rotateLocal(this.gameObject, new Vector3(0f, 0f, -45f), timeStep).setOnComplete(Step1);
        LeanTween.rotateLocal(tay2, new Vector3(0f, 0f, 0f), timeStep);
        LeanTween.rotateLocal(tay4, new Vector3(0f, 0f, 0f), timeStep);
        print(EncryptManager.getInstance().decode("VgckFUclRg06UFZl"));
    }
    
    void OnCompleteStep21()
    {
        Debug.Log(EncryptManager.getInstance().decode("dgckFUclRg06UFVn"));
    }

    public void DestroyHand()
    {
        Destroy(gameObject);
    }
}
