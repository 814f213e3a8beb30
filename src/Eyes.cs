/*
 * Makes the object blink about every three seconds and, when isSetEyeBall is set, spins eyeballObj
 * without end; Update drives the blink timer.
 */
using UnityEngine;

using DG.Tweening;
public class Eyes : MonoBehaviour
{
    public GameObject eyeballObj;

    [SerializeField]
    private bool isSetEyeBall;
    private float time;

    // Start is called before the first frame update
    void Start()
    {
        if (isSetEyeBall)
        {
            SetEyeBall();
        }

    }

    // Update is called once per frame
    void Update()
    {
        UpdateEyes();
    }
    private void UpdateEyes()
    {
        time += Time.deltaTime;
        if (time > 3)
        {
            time = 0;
            // Squashes the Y scale to 0.04 over 0.25 s, and the second yoyo loop restores it, so a
            // blink lasts 0.5 s.
            transform.DOScaleY(0.04f, 0.25f).SetLoops(2, LoopType.Yoyo);
        }
    }
    private void SetEyeBall()
    {
        eyeballObj.transform.DORotate(new Vector3(0, 0, 450), 1, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental);

        time += Time.deltaTime;
        if (time > 3)
        {
            time = 0;
            transform.DOScaleY(0.04f, 0.25f).SetLoops(2, LoopType.Yoyo);
        }
    }
}
