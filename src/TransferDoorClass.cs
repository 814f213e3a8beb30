/*
 * Holds two transforms as a plain pair that is not a component.
 */
using UnityEngine;

public class TransferDoorClass
{
    public Transform tran1; 
    public Transform tran2;
}
