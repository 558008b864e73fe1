/*
 * Shows the end-of-dance podium. Roles announced through SignUp events are kept by slot. When
 * EndDance fires, the scores in the dance data are ranked, the top three enabled roles move onto
 * the podium positions and the other enabled roles are hidden. The winner plays its gender's
 * winner motion, and then a camera swap and a delayed statistics display are requested.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class DancePodium : MonoBehaviour
{
    enum MotionFlag
    {
        WinnerMotion
    }

    [SerializeField]
    string[] maleMotions;

    [SerializeField]
    string[] femaleMotions;

    public GameObject podium;
    public Vector3[] positions;

    public string[] extraFields;  // define extra values you need in script to see it in inspector
    public GameObject[] extraItems;   // Assign items to pet panel

    class PodiumData
    {
        /// <summary>
        /// Sorted by slot; a later sign-up for the same slot replaces the earlier role.
        /// </summary>
        public SortedDictionary<int, DanceRole> danceRoleGroup = new SortedDictionary<int, DanceRole>();
    }

    PodiumData podiumData = new PodiumData();

    SortedDictionary<int, DanceRole> danceRoleGroup
    {
        get { return podiumData.danceRoleGroup; }
    }

    void Awake()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(RoleEvent.SignUp, RegisterRole);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, EndDance);
    }

    void RegisterRole(params object[] args)
    {
        string eventData = args[0] as string;
        JsonData data = JsonMapper.ToObject(eventData);
        int roleSlot = data["slot"].ToInt();
        danceRoleGroup[roleSlot] = (DanceRole)args[1];
    }

    private static Comparison<KeyValuePair<int, int>> lr;
    void EndDance(params object[] args)
    {
        podium.SetActive(true);

        List<KeyValuePair<int, int>> rankList = new List<KeyValuePair<int, int>>();
        string danceData = EventControl<DanceControl, int>.instance.danceData;
        JsonData data = JsonMapper.ToObject(danceData);

        // The podium is already active when data without slots returns here.
        if (!data.ContainsKey("slots"))
        {
            return;
        }

        foreach (string key in data["slots"].Keys)
        {
            int slot = data["slots"][key].ToInt();
            JsonData sub_data = data["roles"][slot.ToString()];

            int socre = sub_data["score"].ToInt();

            rankList.Add(new KeyValuePair<int, int>(socre,slot)); 
        }

        // Descending by score, e.g. 90 and 120 order as 120, 90; List.Sort is not stable, so equal
        // scores may come in any order.
        rankList.Sort((x, y) => { return Math.Sign(y.Key - x.Key); });

        int index = 0;

        foreach (var item in rankList)
        {
            // Every ranked slot must have signed up, or the dictionary lookup below throws.
            int slot = item.Value;

            if (danceRoleGroup[slot].enabled)
            {

                if (index < 3)
                {
                    if (index == 0)
                    {
                        string[] data_motions = (danceRoleGroup[slot].M_Gender == Gender.Male) ? maleMotions : femaleMotions;
                        danceRoleGroup[slot].PlayDanceMotion("Motion", data_motions[(int)MotionFlag.WinnerMotion], 0, 0);
                    }

                    danceRoleGroup[slot].transform.position = positions[index];
                    danceRoleGroup[slot].transform.localEulerAngles = Vector3.zero;
                }
                else
                {
                    danceRoleGroup[slot].gameObject.SetActive(false);
                }
                // Only enabled roles take a rank, so a disabled role is neither moved nor hidden;
                // positions needs at least three entries.
                index++;
            }
        }

        JsonData cameraData = new JsonData();
        cameraData["toCamera"] = 5;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.CameraSwap, cameraData.ToJson());

        JsonData statisData = new JsonData();
        statisData["duration"] = Singleton<GlobalManager>.instance.dancePodiumTime;
        statisData["showEndEffect"] = false;
        EventControl<DanceControl, int>.instance.TriggerEvent(StatisEvent.DelayShow, statisData.ToJson());
    }

}
