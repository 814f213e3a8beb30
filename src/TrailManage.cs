/*
 * Drops copies of a named trail prefab at a follower's position at a fixed interval for a set
 * span, then removes this component. The span is measured by timer, which Update advances each
 * frame and each coroutine resets at its start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrailManage : MonoBehaviour
{
    // Start is called before the first frame update
    float timer;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
    }
    /// <summary>
    /// 创建尾迹
    /// </summary>
    /// <param name="trailName">尾迹名字</param>
    /// <param name="createfllowObj">创建尾迹的物体</param>
    /// <param name="createTime">尾迹创建时长</param>
    /// <param name="createInternal">间隔</param>
    public void CreateTrail(string trailName, GameObject createfllowObj, float createTime, float createInternal)
    {
        StartCoroutine(CreateTrailCoroutine(trailName, createfllowObj, createTime, createInternal));
    }
    public IEnumerator CreateTrailCoroutine(string trailName, GameObject createfllowObj, float createTime, float createInternal)
    {
        // timer is shared, so a second CreateTrail call restarts the span for any trail already
        // running here.
        timer = 0;

        while (timer < createTime)
        {
            // The first copy appears at once. A name with no match spawns nothing, but the loop
            // keeps waiting until the span ends.
            var trail_find = GameManage.Instance.trails.Find(x => x.GetComponent<Trail>().TrailName == trailName);
            if (trail_find != null)
            {
                GameObject.Instantiate(trail_find, createfllowObj.transform.position, Quaternion.identity, GameObject.Find("Items").transform);
            }
            yield return new WaitForSeconds(createInternal);
        }
        // A createTime of 0 or less skips the loop and removes the component right away.
        Destroy(gameObject.GetComponent("TrailManage"));
        yield return null;
    }
}
