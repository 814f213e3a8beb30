/*
 * Serializable data for one spell: name, damage value, icon, speed, cast time, the prefab to spawn
 * and a bar color. Each is stored as a serialized private field and exposed through a plain
 * get/set property.
 */
using UnityEngine;

[System.Serializable]
public class Spell {
    [SerializeField]
    private string name;
    [SerializeField]
    private int demage;
    [SerializeField]
    private Sprite icon;
    [SerializeField]
    private float speed;
    [SerializeField]
    private float castTime;
    [SerializeField]
    private GameObject spellPrefab;
    [SerializeField]
    private Color barcolor;
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
    public int Demage
    {
        get { return demage; }
        set { demage = value; }
    }
    public Sprite Icon
    {
        get { return icon; }
        set { icon = value; }
    }
    public float Speed
    {
        get { return speed; }
        set { speed = value; }
    }
    public float CastTime
    {
        get { return castTime; }
        set { castTime = value; }
    }
    public GameObject SpellPrefab
    {
        get { return spellPrefab; }
        set { spellPrefab = value; }
    }
    public Color Barcolor
    {
        get { return barcolor; }
        set { barcolor = value; }
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
