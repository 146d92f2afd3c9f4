/*
 * Teleports the player to this checkpoint and restores it: it refills armor and health, re-enables
 * movement, resets the listed revertables, moves the camera and plays a fade and an optional
 * animation. DiedEvent calls Respawn through the static lastRespawn. In the editor, enabling a
 * checkpoint also checks every checkpoint's name for duplicates.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Project.Template;
using I2.Loc;
using UnityEngine.UI;

public class CheckPointRespawn : SuperAnalytics
{

    public AnimateObjects animationObjects;

    public float timeTo = 15f;
    public List<Revertable> revertables = new List<Revertable>();


    public static CheckPointRespawn lastRespawn = null;

    void OnEnable()
    {
        if (Application.isEditor)
        {
            // Every enabled checkpoint scans all pairs, and each matching pair is logged from both
            // orderings.
            UnityEngine.Object[] checkPoints = GameObject.FindObjectsOfType(typeof(CheckPointRespawn));
            foreach (UnityEngine.Object first in checkPoints)
            {
                foreach (UnityEngine.Object second in checkPoints)
                {
                    if (first != second)
                    {
                        if (second.name.Equals(first.name))
                        {
                            gameObject.LogError("Chepoints with same names: " + second.name);
                        }
                    }
                }
            }
        }
    }

    public void Respawn()
    {
        var player = GameObject.FindGameObjectWithTag("Player");

        if (player != null)
        {
            // Analytics fire only outside the editor.
            if (!Application.isEditor) {
                AnalyticsLogEvent(EVENT_RESPAWN, this.gameObject.name, ProgressSaver.Instance.GetProgress().countOfDeath);
            }
            // This is disabled before the position jump. Life.Respawn, called below, runs Alive,
            // which enables it again.
            var dontGoThroughThings = player.GetComponent<DontGoThroughThings>();
            if (dontGoThroughThings)
            {
                dontGoThroughThings.enabled = false;
            }
            // The checkpoint's x and y are used, and the player keeps its own depth.
            player.transform.position = new Vector3(transform.position.x, transform.position.y, player.transform.position.z);
            var life = player.GetComponent<Life>();
            if (life != null)
            {
                life.armor = life.maxArmor;
                life.heal = life.maxHeal;
                life.Respawn();
            }
            var dynamicObject = player.GetComponent<DynamicObject>();
            if (dynamicObject != null)
            {
                dynamicObject.enabled = true;
                dynamicObject.Born();
            }
        }

        // Revertables are reset even when no Player-tagged object is found.
        foreach (Revertable revertable in revertables)
        {
            revertable.Revert();
        }

        var camera = Camera.main;

        // The camera keeps its own z, so only its 2D framing moves to the checkpoint.
        camera.transform.position = new Vector3(transform.position.x, transform.position.y, camera.transform.position.z);

        var postLoading = PostLoading.Instance;
        if (postLoading != null)
        {
            postLoading.StartAnimation(0f, 1f, true);
        }

        if (animationObjects != null)
        {
            animationObjects.Animate();
        }
    }

}
