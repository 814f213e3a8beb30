/*
 * Applies and removes buffer effects and keeps the grid of on-screen buffer items. CreateBuffer
 * clones the item template under the grid, and each clone calls DoBufferBegin when it starts.
 * DoBufferEnd runs either from the item's own countdown or from RemoveBuffer and ClearAllBuffer,
 * which also destroy the items. Two IDs get their own handling; every other buffer goes through
 * the default pair, which applies each effect kind with its value on begin and reverses it on end.
 * When the player's heart count drops below zero, every active buffer is ended and removed.
 */
using UnityEngine;
using UnityEngine.UI;
using static player;

public class BufferManage : MonoSingletonBase<BufferManage>
{
    public GameObject BufferItemGrid;

    
    void Start()
    {
        //监听玩家血量变化
        GameManage.Instance.player.OnHeartChangeNotify += Player_OnHeartChangeNotify;
  
    }

    private void Player_OnHeartChangeNotify(int HeartNum)
    {
        // Only a negative count clears buffers; zero leaves them in place.
        if (HeartNum < 0)
        {
            ClearAllBuffer();
        }
    }

    // Update is called once per frame
    void Update()
    {
    
    }

    /// <summary>
    /// Buffer效果结束
    /// </summary>
    /// <param name="buffer"></param>
    /// <param name="IsDone"></param>
    public void DoBufferEnd(Buffer buffer,bool IsDone)
    {

        switch (buffer.BufferID)
        {
            case "AddHearthBuffer":

                // Only a finished countdown grants the extra heart; removal passes false, so it
                // only clears the red tint set at begin.
                if (IsDone)
                {
                    GameManage.Instance.player.GetHearth(1);
                }
                GameManage.Instance.player.GetComponent<SpriteRenderer>().color = Color.white;
                break;
            case "AddArmor":

                break;

            default:
                DoBufferEndDefault(buffer);
                break;
        }
    }

    /// <summary>
    /// buffer效果开始
    /// </summary>
    /// <param name="buffer"></param>
    public void DoBufferBegin(Buffer buffer)
    {

        switch (buffer.BufferID)
        {
            case "AddHearthBuffer":
                GameManage.Instance.player.GetComponent<SpriteRenderer>().color = Color.red;
                break;
            // AddArmor has no effect of its own at begin or end.
            case "AddArmor":

                break;

            default:
                DoBufferBeginDefault(buffer);

                break;
        }

    }
    /// <summary>
    /// buffer效果开始（默认）
    /// </summary>
    /// <param name="buffer"></param>
    private void DoBufferBeginDefault(Buffer buffer)
    {
        // Each effect kind is paired with the value at the same index, and a kind with no value is
        // ignored.
        for (int i = 0; i < buffer.BufferTypes.Count; i++)
        {
            switch (buffer.BufferTypes[i])
            {
                case Buffer.BufferTypeEnum.PlayerSpeed:
                    if (buffer.BufferValues.Count > i)
                    {
                        // Speed is multiplied here and divided by the same value at end, e.g. 5 ×
                        // 1.5 = 7.5 and then back to 5, so stacked speed buffers cancel out
                        // whatever order they end in.
                        GameManage.Instance.player.MoveSpeed = GameManage.Instance.player.MoveSpeed * buffer.BufferValues[i];
                    }

                    break;
                case Buffer.BufferTypeEnum.PlayerHarm:

                    if (buffer.BufferValues.Count > i)
                    {
                        WeaponManage.Instance.SetPlayerWeaponHarm(buffer.BufferValues[i]);
                    }
                    break;
                case Buffer.BufferTypeEnum.ViewEffect:
                    // View effects choose the camera animation by buffer name, not by ID; any
                    // other name applies nothing.
                    if(buffer.BufferName == "曼陀罗")
                    {
                        CameraEX.Instance.SetExAni(CameraEX.cameraExEnum.Mantuoluo);
                    }
                    else if (buffer.BufferName == "彼岸花")
                    {
                        CameraEX.Instance.SetExAni(CameraEX.cameraExEnum.BianHua);
                    }
                    break;
            }
        }
    }

    private void DoBufferEndDefault(Buffer buffer)
    {
        for (int i = 0; i < buffer.BufferTypes.Count; i++)
        {
            switch (buffer.BufferTypes[i])
            {
                case Buffer.BufferTypeEnum.PlayerSpeed:

                    if (buffer.BufferValues.Count > i)
                    {
                        GameManage.Instance.player.MoveSpeed = GameManage.Instance.player.MoveSpeed / buffer.BufferValues[i];
                    }
                    break;
                case Buffer.BufferTypeEnum.PlayerHarm:

                    if (buffer.BufferValues.Count > i)
                    {
                        // End passes the reciprocal of the value that begin passed, e.g. 2 at
                        // begin and then 0.5 at end.
                        WeaponManage.Instance.SetPlayerWeaponHarm(1f / buffer.BufferValues[i]);
                    }
                    break; 
                case Buffer.BufferTypeEnum.ViewEffect:
                    if(buffer.BufferName == "曼陀罗")
                    {
                        CameraEX.Instance.RemoveEx("Mantuoluo");
                    }
                    else if(buffer.BufferName == "彼岸花")
                    {
                        CameraEX.Instance.RemoveEx("BianHua");
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// 创建Buffer
    /// </summary>
    /// <param name="BufferID"></param>
    public void CreateBuffer(string BufferID,bool isCanRepeat)
    {
        // Unless repeats are allowed, every active item with this ID is ended and removed first,
        // so the new buffer replaces it instead of stacking.
        if (!isCanRepeat)
        {
            RemoveBuffer(BufferID);
        }


        // An ID that is not in the buffer book creates nothing.
        Buffer buffer = GameManage.Instance.bufferBook.Find(x=>x.BufferID == BufferID );
        if (buffer != null)
        {
            GameObject obj = GameManage.Instance.bufferItemTemp;
            // The buffer is set on the template before cloning, so the clone carries it into its
            // Start.
            obj.GetComponent<BufferItem>().Buffer = buffer;
            Instantiate(obj, BufferItemGrid.transform);

        }
        else
        {
            return;
        }
        
    }
    /// <summary>
    /// 创建Buffer
    /// </summary>
    /// <param name="buffer"></param>
    public void CreateBuffer(Buffer buffer,bool isCanRepeat)
    {
        if (!isCanRepeat)
        {
            RemoveBuffer(buffer.BufferID);
        }

        GameObject obj = GameManage.Instance.bufferItemTemp;
        obj.GetComponent<BufferItem>().Buffer = buffer;
        Instantiate(obj, BufferItemGrid.transform);
    }
    /// <summary>
    /// 移除Buffer
    /// </summary>
    /// <param name="BufferID"></param>
    public void RemoveBuffer(string BufferID)
    {
        // Destroy takes effect at the end of the frame, so the children stay in place while this
        // loop ends each match in turn.
        foreach (Transform item in BufferItemGrid.transform)
        {
            if (item.gameObject.GetComponent<BufferItem>().Buffer.BufferID == BufferID)
            {
                DoBufferEnd(item.gameObject.GetComponent<BufferItem>().Buffer, false);
                Destroy(item.gameObject);
            }
        }

    }
    /// <summary>
    /// 移除所有Buffer
    /// </summary>
    private void ClearAllBuffer()
    {
        foreach (Transform item in BufferItemGrid.transform)
        {
            // Each item is ended with done set to false, so no completion step runs.
            DoBufferEnd(item.gameObject.GetComponent<BufferItem>().Buffer, false);
            Destroy(item.gameObject);
        }
    }
}
