/*
 * Blends the farm scene between a barn version and a cave version. Listeners for
 * marquez-farm-tune-to-cave and marquez-farm-tune-to-barn set timeTarget to 1 or 0 and enter the
 * Tune state. Tune shows both object sets and puts each listed renderer onto a copy of its
 * replacement material. Update then moves time toward the target and drives the _Tune shader value
 * and the backdrop trees' _Wind and _Low from it. When time reaches the target, the scene settles
 * into Barn or Cave, with only that set active and the copies of the original materials
 * reinstalled. Start builds those copies, so it must run before any tuning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One renderer whose material is swapped while tuning; original and instance are runtime copies
/// created in MarquezFarmSignal.Start and destroyed in its OnDestroy.
/// </summary>
[Serializable]
public class MarquezFarmSignalMaterialReplacement
{
    public Renderer renderer;
    public Material material;

    [HideInInspector]
    public Material original;

    [HideInInspector]
    public Material instance;
}

public class MarquezFarmSignal : MonoBehaviour
{
    public static MarquezFarmSignal main;
    /// <summary>
    /// time advances by tuneSpeed per second, so a full tune from 0 to 1 takes about 6.7 seconds (1
    /// / 0.15).
    /// </summary>
    public static float tuneSpeed = 0.15f;
    /// <summary>
    /// _Tune runs from tuneStart up to tuneStop when tuning to the cave; Update mirrors the value
    /// when tuning back to the barn.
    /// </summary>
    public static float tuneStart = 0.4f;
    public static float tuneStop = 1.1f;
    public List<GameObject> barnGameObjects;
    public List<GameObject> caveGameObjects;
    public List<MarquezFarmSignalMaterialReplacement> materialReplacements;
    public Renderer backdropLeaves;
    public Renderer backdropBranches;

    /// <summary>
    /// Tuning progress, from 0 for the barn to 1 for the cave; it starts at 0.
    /// </summary>
    [HideInInspector]
    public float time;

    /// <summary>
    /// Only ever 0 or 1, set by TuneToBarn or TuneToCave.
    /// </summary>
    [HideInInspector]
    public float timeTarget;

    [HideInInspector]
    public MarquezFarmSignalState state;

    /// <summary>
    /// The leaves' starting _Wind and _Low, read in Start; Update blends from these at time 0 up to
    /// 1 and 12 at time 1.
    /// </summary>
    protected float baseTreeWind;

    protected float baseTreeLow;

    public void Awake()
    {
        // Only the first instance to run Awake is stored in main; later instances leave it as it
        // is.
        if (!main)
        {
            main = this;
        }
    }

    public void Start()
    {
        foreach (MarquezFarmSignalMaterialReplacement materialReplacement in materialReplacements)
        {
            // The copies are made from the renderer's current shared material and from the
            // configured replacement. The renderer's own per-object material is then destroyed and
            // its list emptied until SetBarnState installs the original copy.
            materialReplacement.original = new Material(materialReplacement.renderer.sharedMaterial);
            materialReplacement.instance = new Material(materialReplacement.material);
            DestroyImmediate(materialReplacement.renderer.material);
            materialReplacement.renderer.materials = new Material[0];
        }
        // Only the leaves are read; the branches receive the same blended values in Update.
        baseTreeWind = backdropLeaves.material.GetFloat("_Wind");
        baseTreeLow = backdropLeaves.material.GetFloat("_Low");
        // The scene starts in the barn state, which also installs the original copies on every
        // listed renderer.
        SetBarnState();
        EventManager.AddEventListener("marquez-farm-tune-to-cave", delegate
        {
            TuneToCave();
        });
        EventManager.AddEventListener("marquez-farm-tune-to-barn", delegate
        {
            TuneToBarn();
        });
    }

    public void OnDestroy()
    {
        foreach (MarquezFarmSignalMaterialReplacement materialReplacement in materialReplacements)
        {
            DestroyImmediate(materialReplacement.original);
            DestroyImmediate(materialReplacement.instance);
            // The check skips renderers that no longer exist when this object is destroyed.
            if (materialReplacement.renderer)
            {
                DestroyImmediate(materialReplacement.renderer.material);
                materialReplacement.renderer.materials = new Material[0];
            }
        }
    }

    public void Update()
    {
        // Only the Tune state animates; Barn and Cave are static until a tune event arrives.
        if (state != MarquezFarmSignalState.Tune)
        {
            return;
        }
        // At 60 fps time moves 0.15/60 = 0.0025 per frame. MoveTowards lands exactly on
        // timeTarget, so the equality checks at the end of Update can match.
        time = Mathf.MoveTowards(time, timeTarget, Time.deltaTime * tuneSpeed);
        float tune = Mathf.Lerp(tuneStart, tuneStop, time);
        // Tuning to the barn reflects the value. At time 0.5 the Lerp gives 0.75 and _Tune becomes
        // 2 + 0.4 - 0.75 = 1.65. At time 0 it is 2.0, and at time 1 it is 1.3.
        tune = timeTarget != 1f ? 2f + tuneStart - tune : tune;
        foreach (MarquezFarmSignalMaterialReplacement materialReplacement in materialReplacements)
        {
            materialReplacement.renderer.material.SetFloat("_Tune", tune);
        }
        // Wind and low grow with time. At time 0.5, _Low is halfway between its base value and 12.
        float wind = Mathf.Lerp(baseTreeWind, 1f, time);
        float low = Mathf.Lerp(baseTreeLow, 12f, time);
        backdropLeaves.material.SetFloat("_Wind", wind);
        backdropLeaves.material.SetFloat("_Low", low);
        backdropBranches.material.SetFloat("_Wind", wind);
        backdropBranches.material.SetFloat("_Low", low);
        // Reaching the target leaves the Tune state, so later Update calls return at once.
        if (time == 0f && timeTarget == 0f)
        {
            SetBarnState();
        }
        if (time == 1f && timeTarget == 1f)
        {
            SetCaveState();
        }
    }

    public void InstallReplacementMaterials()
    {
        foreach (MarquezFarmSignalMaterialReplacement materialReplacement in materialReplacements)
        {
            // Setting both the array and the single material leaves the renderer with just the one
            // copy.
            materialReplacement.renderer.materials = new Material[] { materialReplacement.instance };
            materialReplacement.renderer.material = materialReplacement.instance;
        }
    }

    public void InstallOriginalMaterials()
    {
        foreach (MarquezFarmSignalMaterialReplacement materialReplacement in materialReplacements)
        {
            materialReplacement.renderer.materials = new Material[] { materialReplacement.original };
            materialReplacement.renderer.material = materialReplacement.original;
        }
    }

    public void SetBarnState()
    {
        state = MarquezFarmSignalState.Barn;
        foreach (GameObject barnGameObject in barnGameObjects)
        {
            barnGameObject.SetActive(true);
        }
        foreach (GameObject caveGameObject in caveGameObjects)

        {
            caveGameObject.SetActive(false);
        }
        InstallOriginalMaterials();
    }

    /// <summary>
    /// Both object sets stay active while _Tune changes, and the renderers use their replacement
    /// copies.
    /// </summary>
    public void SetTuneState()
    {
        state = MarquezFarmSignalState.Tune;
        foreach (GameObject barnGameObject in barnGameObjects)
        {
            barnGameObject.SetActive(true);
        }
        foreach (GameObject caveGameObject in caveGameObjects)
        {
            caveGameObject.SetActive(true);
        }
        InstallReplacementMaterials();
    }

    public void SetCaveState()
    {
        state = MarquezFarmSignalState.Cave;
        foreach (GameObject barnGameObject in barnGameObjects)
        {
            barnGameObject.SetActive(false);
        }
        foreach (GameObject caveGameObject in caveGameObjects)
        {
            caveGameObject.SetActive(true);
        }
        InstallOriginalMaterials();
    }

    /// <summary>
    /// These methods only set the target and enter Tune; Update completes the move. A call during a
    /// tune keeps the current time, so it reverses from there.
    /// </summary>
    public void TuneToBarn()
    {
        timeTarget = 0f;
        SetTuneState();
    }

    public void TuneToCave()
    {
        timeTarget = 1f;
        SetTuneState();
    }
}
