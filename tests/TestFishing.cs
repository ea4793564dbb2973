// Test helper: stands in for the fishing scene prefab "Prefabs/Scenes/Scene_Fishing" (Contral_Fishing.Init loads it),
// built with what Probe_Helper_SceneFish and the probes it holds look up; TestWorld registers the fishes and shadows.
using Spine.Unity;
using UnityEngine;
using static TestWorld;

public static class TestFishing
{
    public static void RegisterScene()
    {
        GameObject holder = new GameObject("TestFishingPrefabs");
        holder.SetActive(false);
        GameObject scene = Node(holder, "Scene_Fishing");

        GameObject cat = Node(scene, "fishingCat", 0, 2);
        Node(cat, "Visible/Model").AddComponent<SkeletonAnimation>();
        cat.AddComponent<Probe_Helper_Role>();

        GameObject fishFloat = Node(scene, "float");
        Probe_Helper_Float floatHelper = fishFloat.AddComponent<Probe_Helper_Float>();
        fishFloat.AddComponent<FrontEffectFollowBack>();
        TestWorld.SetField(floatHelper, "skeAnimation", Node(fishFloat, "Model").AddComponent<SkeletonAnimation>());
        TestWorld.SetField(floatHelper, "hitWaiterEffect", Node(fishFloat, "hit").AddComponent<ParticleSystem>());
        TestWorld.SetField(floatHelper, "waiteEffect", Node(fishFloat, "wait").AddComponent<ParticleSystem>());

        GameObject crab = Node(scene, "crab", 4, 2);
        Probe_Helper_Fish crabHelper = crab.AddComponent<Probe_Helper_Fish>();
        TestWorld.SetField(crabHelper, "skeAnimation", Node(crab, "Model").AddComponent<SkeletonAnimation>());

        // the water: shadows swim inside the back's collider
        GameObject back = Node(scene, "back", 0, -3);
        BoxCollider2D water = back.AddComponent<BoxCollider2D>();
        water.size = new Vector2(16, 6);

        GameObject waterEffect = Node(scene, "waterEffect");
        waterEffect.AddComponent<FrontEffectFollowBack>();
        waterEffect.SetActive(false);
        GameObject outWater = Node(scene, "outWaterEffect");
        outWater.AddComponent<ParticleSystem>();
        outWater.AddComponent<FrontEffectFollowBack>();
        GameObject bridge = Node(scene, "bridge");
        bridge.AddComponent<MeshRenderer>();

        Probe_Helper_SceneFish helper = scene.AddComponent<Probe_Helper_SceneFish>();
        TestWorld.SetField(helper, "cameraPos", Node(scene, "cameraPos", 0, 0).transform);
        TestWorld.SetField(helper, "fishingCat", cat);
        TestWorld.SetField(helper, "fishingFloat", fishFloat);
        TestWorld.SetField(helper, "crabHelper", crab);
        TestWorld.SetField(helper, "frontTrans", Node(scene, "front").transform);
        TestWorld.SetField(helper, "backTrans", back.transform);
        TestWorld.SetField(helper, "waterEffect", waterEffect);
        TestWorld.SetField(helper, "outWaterEffect", outWater);
        TestWorld.SetField(helper, "bridge", bridge);

        Resources.Register("Prefabs/Scenes/Scene_Fishing", scene);
    }
}
