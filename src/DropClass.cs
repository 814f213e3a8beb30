/*
 * Pairs a drop name with a chance value that DropManage reads as a weight or as a percent.
 */
using UnityEngine;

[System.Serializable]
public class DropClass
{
    [SerializeField]
    private string dropName;
    [SerializeField]
    private float dropPro;

    public string DropName { get => dropName; set => dropName = value; }
    public float DropPro { get => dropPro;set => dropPro = value; }
}
