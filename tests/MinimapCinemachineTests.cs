using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using Cinemachine.Timeline;
using Cinemachine.Utility;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class MinimapCinemachineTests
{
    /// <summary>
    /// The true flag also searches inactive children, so a hidden map is found too.
    /// </summary>
    static T Map<T>() => GameplayScene.Current.ui.miniMapPanel.GetComponentInChildren<T>(true);

    /// <summary>
    /// Icons are named after the owner's GameObject plus " Marker".
    /// </summary>
    static Image Icon(string owner) => Map<MarkerGroup>().transform.Find(owner + " Marker").GetComponent<Image>();

    /// <summary>
    /// Map_Marker is set while the guard is inactive, before its Start runs.
    /// </summary>
    static Enemy_Behaviour MarkedGuard(Vector3 position, Sprite sprite)
    {
        var guard = GameplayScene.MakeGuard("PatrolOfficer", position);
        guard.gameObject.AddComponent<MapMarker>();
        guard.Map_Marker = sprite;
        guard.gameObject.SetActive(true);
        return guard;
    }

    [Fact]
    public void GuardIconsSitByTheirOffset_InsideTheMap_AndTheArrowTurnsWithThePlayer()
    {
        StandIn.Reset();
        var h = GameplayScene.Load();
        h.gameManager.StartGame();
        var marker = new Sprite { name = "Guard" };
        var near = MarkedGuard(new Vector3(10, 0, 0), marker);
        StandIn.Step(0.02f);

        // Enemy_Behaviour.Start gives a PatrolOfficer its Map_Marker; 10 units east is
        // right of centre, by the map's scale.
        Image icon = Icon("PatrolOfficer");
        Assert.Same(marker, icon.sprite);
        // The x offset is the world offset times the marker scale, so 10 units at scale 2 gives
        // 20.
        Assert.Equal(10f * near.GetComponent<MapMarker>().scale, icon.rectTransform.anchoredPosition.x, 3);
        Assert.Equal(0f, icon.rectTransform.anchoredPosition.y, 3);

        // One 1000 units north stays on the rim of the inner map.
        MarkedGuard(new Vector3(0, 0, 1000), marker).name = "Far";
        StandIn.Step(0.02f);
        Vector2 far = Icon("Far").rectTransform.anchoredPosition;
        // Held at the inner map's radius, straight up on the north line.
        Assert.Equal(Map<InnerMap>().getMapRadius(), far.y, 3);
        Assert.Equal(0f, far.x, 3);

        // The player turns to face east: the arrow points right on the map.
        h.player.transform.rotation = Quaternion.Euler(0, 90, 0);
        StandIn.Step(0.02f);
        Vector3 arrowUp = Map<MapArrow>().ArrowRect.rotation * Vector3.up;
        Assert.Equal(1f, arrowUp.x, 3);

        // A guard that is destroyed takes its icon off the map.
        Object.Destroy(near.gameObject);
        StandIn.Step(0.02f);
        Assert.True(icon == null);
    }

    [Fact]
    public void CameraIconFollowsItsBlinkingSprite()
    {
        StandIn.Reset();
        GameplayScene.Load();
        var cam = new GameObject("CCTV");
        // Inactive until C_Icon is set, so the start code sees both sprites.
        cam.SetActive(false);
        cam.AddComponent<AudioSource>();
        cam.AddComponent<MapMarker>();
        var red = new Sprite { name = "Red" };
        var blue = new Sprite { name = "Blue" };
        cam.AddComponent<CCTV_CAM>().C_Icon = new[] { red, blue };
        cam.SetActive(true);

        // The sprite swaps every 0.25 s: red, then blue, then red again.
        StandIn.Step(0.02f);
        Assert.Same(red, Icon("CCTV").sprite);
        // 0.02 + 0.3 s is past the first swap at 0.25 s. 0.25 s more passes the second swap at 0.5
        // s.
        StandIn.Run(0.3f);
        Assert.Same(blue, Icon("CCTV").sprite);
        StandIn.Run(0.25f);
        Assert.Same(red, Icon("CCTV").sprite);
    }

    [Fact]
    public void PickedAccessCardLeavesTheMinimap()
    {
        StandIn.Reset();
        var h = GameplayScene.Load();
        h.gameManager.StartGame();
        var item = h.card.GetComponent<bl_MiniMapItem>();
        Assert.True(item.icon != null);

        h.player.transform.position = h.card.transform.position;
        StandIn.Step(0.02f);

        Assert.True(item.icon == null);
        Assert.False(h.card.gameObject.activeSelf);
    }

    /// <summary>
    /// Resolves exposed names from the dictionary. An unknown id gives null with idValid false.
    /// </summary>
    class Resolver : Dictionary<PropertyName, Object>, IExposedPropertyTable
    {
        public Object GetReferenceValue(PropertyName id, out bool idValid) =>
            (idValid = TryGetValue(id, out var value)) ? value : null;
    }

    [Fact]
    public void TrackMixerNamesItsShots_AndTheHeaviestShotGoesLive()
    {
        StandIn.Reset();
        var brain = new GameObject("Main Camera").AddComponent<CinemachineBrain>();
        var graph = PlayableGraph.Create();
        graph.SetResolver(new Resolver
        {
            ["a"] = new GameObject("CamA").AddComponent<CinemachineVirtualCameraBase>(),
            ["b"] = new GameObject("CamB").AddComponent<CinemachineVirtualCameraBase>(),
        });
        var track = ScriptableObject.CreateInstance<CinemachineTrack>();
        foreach (var id in new[] { "a", "b", "nobody" })
            ((CinemachineShot)track.CreateClip<CinemachineShot>().asset).VirtualCamera.exposedName = id;
        // The display name is read before the mixer is built, so the later check sees it kept.
        string unresolvedName = track.GetClips().Last().displayName;

        // Building the mixer renames the clips and makes 3 inputs, one per clip.
        Playable mixer = track.CreateTrackMixer(graph, brain.gameObject, 3);

        // Clips are named after their cameras; one whose camera does not resolve keeps its name.
        Assert.Equal(new[] { "CamA", "CamB", unresolvedName }, track.GetClips().Select(c => c.displayName));
        Assert.Equal(3, mixer.GetInputCount());

        var shots = track.GetClips().Select(c => ((CinemachineShot)c.asset).CreatePlayable(graph, brain.gameObject)).ToArray();
        for (int i = 0; i < 3; i++) graph.Connect(shots[i], 0, mixer, i);
        mixer.SetInputWeight(0, 0.2f);
        mixer.SetInputWeight(1, 0.8f);
        ((ScriptPlayable<CinemachineMixer>)mixer).GetBehaviour().ProcessFrame(mixer, new FrameData(), brain);

        Assert.Equal("CamB", brain.ActiveVirtualCamera.Name);
        // The weight decides, not the order.
        mixer.SetInputWeight(0, 0.8f);
        mixer.SetInputWeight(1, 0.2f);
        ((ScriptPlayable<CinemachineMixer>)mixer).GetBehaviour().ProcessFrame(mixer, new FrameData(), brain);
        Assert.Equal("CamA", brain.ActiveVirtualCamera.Name);

        // A shot with no camera is passed over; a track bound to no brain does nothing.
        mixer.SetInputWeight(2, 1f);
        ((ScriptPlayable<CinemachineMixer>)mixer).GetBehaviour().ProcessFrame(mixer, new FrameData(), brain);
        Assert.Equal("CamA", brain.ActiveVirtualCamera.Name);
        ((ScriptPlayable<CinemachineMixer>)mixer).GetBehaviour().ProcessFrame(mixer, new FrameData(), null);
    }

    [Fact]
    public void QuaternionAndRectExtensionsGiveTheirDocumentedValues()
    {
        StandIn.Reset();
        // 350 to 10 degrees about up takes the short way, through 0.
        Quaternion half = UnityQuaternionExtensions.SlerpWithReferenceUp(
            Quaternion.Euler(0, 350, 0), Quaternion.Euler(0, 10, 0), 0.5f, Vector3.up);
        Vector3 forward = half * Vector3.forward;
        Assert.Equal(1f, forward.z, 3);
        Assert.Equal(0f, forward.x, 3);

        var rect = new Rect(10, 20, 200, 100);
        // Inflating by (1, 2) adds that much on each side: 200 + 2 = 202 and 100 + 4 = 104, with
        // the centre fixed.
        Rect inflated = rect.Inflated(new Vector2(1, 2));
        Assert.Equal(202f, inflated.width, 3);
        Assert.Equal(104f, inflated.height, 3);
        Assert.Equal(rect.center.x, inflated.center.x, 3);
        Assert.Equal(rect.center.y, inflated.center.y, 3);
    }
}
