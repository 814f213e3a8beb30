/*
 * Finds the partner of a transfer door. One lookup pairs doors by adjacent slots in
 * TransferDoorCp; the other reads the partner set directly on the door's TransferDoor component.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransferDoorManage : MonoSingletonBase<TransferDoorManage>
{
    public List<TransferDoorClass> TransferDoorCP2;

    public Transform[,] TransferDoorCPs;

    //传送门配对设计表
    public Transform[] TransferDoorCp;



    void Start()
    {

    }

    void Update()
    {

    }
    public Transform GetTransferDoorCP(Transform transferDoor)
    {
        for (int i = 0; i < TransferDoorCp.Length; i++)
        {
            if (transferDoor == TransferDoorCp[i])
            {
                // Slots pair as 0↔1, 2↔3 and so on; e.g. index 3 returns index 2. A door at index
                // 4 with no index 5, or with an empty partner slot, falls back to the door itself.
                if (i % 2 == 0 && i + 1 < TransferDoorCp.Length && TransferDoorCp[i + 1] != null)
                {
                    return TransferDoorCp[i + 1];
                }
                else if (i % 2 == 1 &&TransferDoorCp[i - 1]!=null)
                {
                    return TransferDoorCp[i - 1];
                }
            }
        }

        return transferDoor;
    }

    public GameObject GetTransferDoorCP(GameObject TransDoorObj)
    {
        // Requires a TransferDoor component on the object, and returns null when it has no partner
        // set.
        if (TransDoorObj.GetComponent<TransferDoor>().cpObj != null)
        {
            return TransDoorObj.GetComponent<TransferDoor>().cpObj;
        }
        else
        {
            return null;
        }
    }
}
