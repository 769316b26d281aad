/*
 * A limited-use second-chance power-up. Activate refills the charges to defAmount and shows kask.
 * UseSecondChance hides kask, spends one charge and runs the Using coroutine, which flickers the
 * player's animation container. Calls made while that coroutine runs are ignored, and once the
 * charges reach zero the power-up deactivates at the end of the flicker.
 */
using UnityEngine;
using System.Collections;

public class SocondChanceController : MonoBehaviour
{
    public int curAmount;
    public int defAmount = 1;

    public GameObject kask;

    public bool isActive;

    /// <summary>
    /// True only while Using runs, so overlapping uses are blocked.
    /// </summary>
    bool inUse;

    void Start()
    {
        curAmount = defAmount;
        kask.SetActive(false);
    }

    public void Activate()
    {
        curAmount = defAmount;

        isActive = true;
        kask.SetActive(true);
    }

    public void Deactivate()
    {
        isActive = false;
    }

    public void UseSecondChance()
    {
        if (inUse)
            return;

        if (!isActive)
        {
            print("No shield for using");
            return;
        }

        kask.SetActive(false);

        if (curAmount > 0)
        {
            curAmount--;
            StartCoroutine("Using");
        }
    }

    IEnumerator Using()
    {
        inUse = true;

        float duration = 2f;
        float interval = 0.05f;

        Transform player = GameController.instance.player.animConteiner.transform;

        // 2 / 0.05 gives 40 steps, each toggling z between 0 and -100, so the flicker makes 20
        // on-off cycles over about two seconds.
        for(int i = 0; i < duration / interval; i++)
        {
            yield return new WaitForSeconds(interval);

            if (player.position.z == 0)
                player.transform.position = new Vector3(player.position.x, player.position.y, -100f);

            else
                player.transform.position = new Vector3(player.position.x, player.position.y, 0f);
        }

        // Forces z back to 0, whatever the last toggle left.
        player.transform.position = new Vector3(player.position.x, player.position.y, 0f);


        inUse = false;

        if (curAmount <= 0)
            Deactivate();
    }
}
