/*
 * Fills the HUD HP and MP bars to their maximums when the scene starts. This replaces whatever
 * HPManager loaded from PlayerPrefs in its Awake.
 */
using UnityEngine;

public class HPMPFiller : MonoBehaviour
{
    HPManager hpManager;
    MPManager mpManager;

    void Awake()
    {
        hpManager = GameObject.Find("Canvas/HUDPanel/HP").GetComponent<HPManager>();
        mpManager = GameObject.Find("Canvas/HUDPanel/MP").GetComponent<MPManager>();
    }

    // Use this for initialization
    void Start()
    {
        hpManager.HP = HPManager.maxHP;
        mpManager.MP = MPManager.maxMP;
    }

}
