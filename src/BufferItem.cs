/*
 * On-screen icon for one active buffer that also drives its lifetime. When it starts, it asks the
 * buffer manager to apply the buffer's effect and shows its icon and color. For timed buffers it
 * then runs a coroutine that fills the mask and counts down the remaining seconds until it ends
 * the effect and destroys itself. Untimed items stay until the manager removes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BufferItem : MonoBehaviour
{
    [SerializeField]
    private Buffer buffer;
    public Buffer Buffer { get => buffer; set => buffer = value; }

    public Image mask;
    public Text TimeObj;
    // Start is called before the first frame update
    void Start()
    {
        // The effect is applied when the cloned item first runs Start, not inside the manager call
        // that created it.
        GameManage.Instance.GetComponent<BufferManage>().DoBufferBegin(Buffer);

        SetBufferItemShow();

        if (Buffer.IsUseBufferTime)
        {
            StartCoroutine(Progress());
        }
    }

    // Update is called once per frame
    void Update()
    {


    }

    IEnumerator Progress()
    {
        float timePassed = Time.deltaTime;

        // With BufferTime 10 the rate is 0.1, so progress gains 0.1 per second and the mask fill
        // goes from 0 to 1 over about ten seconds.
        float rate = 1f / Buffer.BufferTime;
        float progress = 0f;

        while (progress < 1f)
        {

            mask.fillAmount = Mathf.Lerp(0, 1, progress);
            progress += rate * Time.deltaTime;

            timePassed+= Time.deltaTime;
            // Shows the remaining whole seconds; e.g. after 4 of 10 seconds it shows 6.
            TimeObj.text = (Buffer.BufferTime - timePassed).ToString("F0");

            if (Buffer.BufferTime - timePassed <0)
            {
                TimeObj.text = "0";
                // Passing true lets the end handler run completion-only steps, such as the extra
                // heart for AddHearthBuffer, which removal by the manager skips.
                GameManage.Instance.GetComponent<BufferManage>().DoBufferEnd(Buffer, true);
                Destroy(gameObject);
            }
            yield return null;


        }

    }

    /// <summary>
    /// 显示BufferItem的情况
    /// </summary>
    private void SetBufferItemShow()
    {
        if (!Buffer.IsUseBufferTime)
        {
            TimeObj.text = string.Empty;
            mask.fillAmount = 0;
        }

        gameObject.GetComponent<Image>().sprite = Buffer.BufferIcon;
        gameObject.GetComponent<Image>().color = Buffer.IconColor;
    }
}
