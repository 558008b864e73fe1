using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The wheel's pointer. StartOnce turns it some full rounds, slowing down, onto the grid of the
/// first result (turnInfoList[1].winnerGrid; 12 grids, clockwise from the top), then calls
/// turnCartoonOver.
/// </summary>
public class StateCasinoTurnRoll : MonoBehaviour
{
    public Action turnCartoonOver;

    public int gridCount = 12;
    public int rounds = 3;
    public float duration = 3f;

    public void StartOnce()
    {
        StopAllCoroutines();
        StartCoroutine(Roll());
    }

    private IEnumerator Roll()
    {
        CasinoData casinoData = DataShortcut.M_CasinoData;
        int grid = casinoData.turnInfoList.Count > 1 ? casinoData.turnInfoList[1].winnerGrid : 0;
        float target = rounds * 360f + grid * 360f / gridCount;
        float time = 0f;
        while (time < duration)
        {
            time += Time.deltaTime;
            float t = Mathf.Clamp01(time / duration);
            // Ease out: fast at first, slowing onto the grid.
            float angle = target * (1f - (1f - t) * (1f - t));
            transform.localEulerAngles = new Vector3(0f, 0f, -angle);
            yield return null;
        }
        if (turnCartoonOver != null)
        {
            turnCartoonOver();
        }
    }
}
