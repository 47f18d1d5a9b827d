using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The components, each on a GameObject of the stand-in engine.</summary>
public class ComponentTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one; a time scale
    /// of 1 undoes any pause left by another test.
    /// </summary>
    public ComponentTests()
    {
        Time.timeScale = 1;
        Host.Level(1, () => { });
        Application.LoadLevel(1);
    }

    /// <summary>Adds T to a new object with its serialized fields set before Awake, as a scene file does.</summary>
    static T Make<T>(params object[] fields) where T : Component, new()
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        var c = go.AddComponent<T>();
        // Fields come as name and value pairs, so i steps by 2: Make<X>("a", 1, "b", 2) sets a to
        // 1 and then b to 2. An odd count makes fields[i + 1] read past the end and throw.
        for (var i = 0; i < fields.Length; i += 2)
            Host.Set(c, (string)fields[i], fields[i + 1]);
        // Activating only now is what lets Awake and OnEnable see the values set above.
        go.SetActive(true);
        return c;
    }

    static T Child<T>(Component parent) where T : Component, new()
    {
        var go = new GameObject(typeof(T).Name);
        // The parent is set through the property, so the child keeps its world pose rather than
        // its local one, and the component is added only after that.
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    [Fact]
    public void CarDisablesItsCollidersAfterTheDropHandlers()
    {
        var car = Make<Car>();
        var own = car.gameObject.AddComponent<BoxCollider>();
        var child = Child<BoxCollider>(car);
        var enabledInHandler = false;
        // The handler records whether the car's own collider is still on when it runs; the asserts
        // then need it on during the handler and both colliders, the car's own and the child's,
        // off afterwards.
        car.onDropInWater += () => enabledInHandler = own.enabled;
        car.gameObject.SendMessage("OnDropInWater");
        Assert.True(enabledInHandler);
        Assert.False(own.enabled || child.enabled);
    }

    [Fact]
    public void ColliderAttachmentRefererRegistersOnlyAFullSetup()
    {
        var attachment = new GameObject("Player").AddComponent<Car>();
        var collider = new GameObject().AddComponent<BoxCollider>();
        Make<ColliderAttachmentReferer>("m_collider", collider, "m_attachment", attachment);
        // With both fields set the collider is registered, so looking up the Car finds the
        // attachment, while a type the attachment is not, such as UI, gives null.
        Assert.Same(attachment, collider.FindAttachment<Car>());
        Assert.Null(collider.FindAttachment<UI>());

        var lone = new GameObject().AddComponent<BoxCollider>();
        // Without m_attachment nothing is registered, yet the collider still accepts a later
        // direct registration.
        Make<ColliderAttachmentReferer>("m_collider", lone);
        Assert.Null(lone.FindAttachment<Car>());
        lone.RegisterAttachment(attachment);
        Assert.Same(attachment, lone.FindAttachment<Car>());
    }

    [Fact]
    public void ColliderEventListenerForwardsTheSixMessages()
    {
        var listener = Make<ColliderEventListener>();
        var collider = listener.gameObject.AddComponent<BoxCollider>();
        var collision = new Collision();
        var got = "";
        // Each handler appends one letter, or "?" when an enter handler gets an argument other
        // than the one sent, so "abcdef" shows all six were called once, in order, with the
        // collider or collision forwarded.
        listener.onTriggerEnter = x => got += x == collider ? "a" : "?";
        listener.onTriggerStay = x => got += "b";
        listener.onTriggerExit = x => got += "c";
        listener.onCollisionEnter = x => got += x == collision ? "d" : "?";
        listener.onCollisionStay = x => got += "e";
        listener.onCollisionExit = x => got += "f";
        foreach (var m in new[] { "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit" })
            listener.gameObject.SendMessage(m, collider);
        foreach (var m in new[] { "OnCollisionEnter", "OnCollisionStay", "OnCollisionExit" })
            listener.gameObject.SendMessage(m, collision);
        Assert.Equal("abcdef", got);
    }

    [Fact]
    public void AnimationEventListenerReceivesBothCalls()
    {
        var listener = Make<AnimationEventListener>();
        var got = "";
        listener.onEventReceived = x => got += x;
        listener.gameObject.SendMessage("Invoke", "a");
#pragma warning disable CS0618
        listener.OnEventReceived("b");
#pragma warning restore CS0618
        Assert.Equal("ab", got);
    }

    [Fact]
    public void CombineChildrenMeshesMakesOneMeshPerMaterial()
    {
        var root = new GameObject("Root");
        // The root stays inactive until every child exists, so the combining component's Awake
        // sees all four.
        root.SetActive(false);
        var red = new Material();
        var blue = new Material();
        // Child i sits at x = i * 10 with the same three-vertex mesh of two submeshes, and submesh
        // k goes with material k: red gets submesh 0 of children 0 and 1 and submesh 1 of child 3,
        // blue gets submesh 0 of children 2 and 3, and the second submeshes of children 0 to 2
        // have no material.
        var sources = new[] { new[] { red }, new[] { red }, new[] { blue }, new[] { blue, red } }.Select((mats, i) =>
        {
            var mf = Child<MeshFilter>(root.transform);
            mf.transform.position = new Vector3(i * 10, 0, 0);
            mf.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(0, 1, 0), new Vector3(0, 0, 1) }, subMeshes = new[] { new[] { 0, 1, 2 }, new[] { 2, 1, 0 } } };
            mf.gameObject.AddComponent<MeshRenderer>().sharedMaterials = mats;
            return mf;
        }).ToArray();
        root.AddComponent<CombineChildrenMeshesOnAwake>();
        root.SetActive(true);

        var combined = root.transform.GetComponentsInChildren<MeshFilter>().Where(x => x.gameObject.name == "CombinedMeshes").ToArray();
        Assert.Equal(2, combined.Length);
        Assert.Same(red, combined[0].GetComponent<MeshRenderer>().sharedMaterial);
        // Red's vertices come from children 0, 1 and 3, hence x values 0, 10 and 30; child 3's
        // submesh 1 is [2, 1, 0], which after the offset of 6 earlier vertices gives 8, 7, 6.
        Assert.Equal(new[] { 0f, 0, 0, 10, 10, 10, 30, 30, 30 }, combined[0].mesh.vertices.Select(v => v.x));
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 8, 7, 6 }, combined[0].mesh.triangles);
        // Blue holds children 2 and 3, three vertices each, and all four sources end up inactive.
        Assert.Equal(6, combined[1].mesh.vertices.Length);
        Assert.DoesNotContain(sources, x => x.gameObject.activeSelf);
    }

    [Fact]
    public void ControllableParticleSystemTracksEachParticle()
    {
        var ps = new GameObject().AddComponent<ParticleSystem>();
        var cps = ps.gameObject.AddComponent<ControllableParticleSystem>();
        var instantiated = 0;
        var died = 0;
        cps.onInstantiateParticle += x => instantiated++;
        // Each Emit gives a new particle object and raises onInstantiateParticle once.
        var first = cps.Emit();
        var second = cps.Emit();
        Assert.NotSame(first, second);
        Assert.Equal(2, instantiated);
        first.onDied += () => died++;
        first.velocity = new Vector3(0, 60, 0);
        second.lifetime = 0.5f;
        Host.Frame();
        // After one frame the velocity is unchanged, so nothing such as gravity slows it; after
        // two frames y is 1, the travel of a single 1/60 s frame at 60 units per second.
        Assert.Equal(new Vector3(0, 60, 0), first.velocity);
        Host.Frame();
        Assert.Equal(1, first.position.y, 3);
        // A lifetime of 0 kills the first particle within the next two frames: onDied fires once
        // and only the second stays listed, so IsAlive is still true.
        first.lifetime = 0;
        Host.Frame();
        Host.Frame();
        Assert.Equal(1, died);
        Assert.Equal(new[] { second }, cps.particleInstances);
        Assert.True(cps.IsAlive());
        // Running for the second particle's 0.5 s lifetime removes it too, leaving no particles
        // and IsAlive false.
        Host.Run(0.5f);
        Assert.Empty(cps.particleInstances);
        Assert.False(cps.IsAlive());
    }

    /// <summary>
    /// Counts Tick's steps; each test has its own, since xUnit makes a new instance per test.
    /// </summary>
    int ticks;

    IEnumerator Tick()
    {
        while (true)
        {
            ticks++;
            yield return null;
        }
    }

    [Fact]
    public void CoroutineHelperRunsOneCoroutinePerKey()
    {
        var helper = Make<CoroutineHelper>();
        var starter = Make<DevComment>();
        // Both starts use the same starter; 61 ticks after one second means only one Tick ran,
        // stepping once at the start and once on each of 60 frames.
        CoroutineHelper.StartCoroutine(starter, Tick());
        CoroutineHelper.StartCoroutine(starter, Tick());
        Host.Run(1);
        Assert.Equal(61, ticks);
        // Stopping goes by the starter, not by the enumerator: a new Tick() is passed, yet the
        // running one stops and the count stays 61.
        CoroutineHelper.StopCoroutine(starter, Tick());
        Host.Run(1);
        Assert.Equal(61, ticks);
        // Each StopAndStartCoroutine stops the running Tick and starts a new one that steps at
        // once, 61 to 62 to 63, and one frame then adds only one step, 64, so a single Tick runs.
        CoroutineHelper.StopAndStartCoroutine(starter, Tick());
        CoroutineHelper.StopAndStartCoroutine(starter, Tick());
        Host.Frame();
        Assert.Equal(64, ticks);
        var runs = 0;
        IEnumerator Once() { runs++; yield break; }
        // Three starts of a coroutine that ends at once give two runs, one start with the starter
        // inactive and two after it is active again.
        starter.gameObject.SetActive(false);
        CoroutineHelper.StartCoroutine(starter, Once());
        starter.gameObject.SetActive(true);
        CoroutineHelper.StartCoroutine(starter, Once());
        CoroutineHelper.StartCoroutine(starter, Once());
        Assert.Equal(2, runs);

        // With the helper destroyed, stop and start calls have no effect on ticks, not even the
        // first step a start would take.
        Object.Destroy(helper);
        CoroutineHelper.StopCoroutine(starter, Tick());
        CoroutineHelper.StartCoroutine(starter, Tick());
        Assert.Equal(64, ticks);
    }

    [Fact]
    public void RandomBuildingPicksHeightTurnAndMirror()
    {
        var model = new GameObject("Model").transform;
        var building = Make<RandomBuilding>("m_modelTsm", model, "minHeight", 2f, "maxHeight", 3f);
        // The scale is set before the first frame, and after it the height lies between minHeight
        // and maxHeight while x and z keep 4 and 5.
        building.tsm.localScale = new Vector3(4, 1, 5);
        Host.Frame();
        var scale = building.tsm.localScale;
        Assert.InRange(scale.y, 2, 3);
        Assert.Equal((4f, 5f), (scale.x, scale.z));
        var forward = model.forward;
        // |x| + |z| = 1 with x * z = 0 means the model faces along the x or z axis, a turn by a
        // multiple of 90 degrees.
        Assert.Equal(1, System.Math.Abs(forward.x) + System.Math.Abs(forward.z), 3);
        Assert.Equal(0, forward.x * forward.z, 3);
        // The mirror is none, x flipped or z flipped.
        Assert.Contains(model.localScale, new[] { Vector3.one, new Vector3(-1, 1, 1), new Vector3(1, 1, -1) });
    }

    [Fact]
    public void TargetDetectorListsOnlyTheTargetTag()
    {
        var detector = Make<TargetDetector>();
        var player = new GameObject { tag = "Player" }.AddComponent<BoxCollider>();
        var other = new GameObject().AddComponent<BoxCollider>();
        // An untagged collider is ignored; the player's collider, entered twice and left once, is
        // then listed exactly once.
        detector.gameObject.SendMessage("OnTriggerEnter", other);
        Assert.False(detector.detected);
        detector.gameObject.SendMessage("OnTriggerEnter", player);
        detector.gameObject.SendMessage("OnTriggerEnter", player);
        detector.gameObject.SendMessage("OnTriggerExit", player);
        Assert.Equal(new[] { player }, detector.detectedColliders);
    }

    [Fact]
    public void UIItemShowsTheCarModelOfTheId()
    {
        foreach (var id in new[] { "a", "b" })
        {
            var prefab = new GameObject(id).AddComponent<CarModel>();
            prefab.id = id;
            prefab.cost = 300;
            // Registers both car prefabs under their CarModels path, each with the id it is
            // registered by and a cost of 300.
            Host.Prefab("CarModels/" + id, prefab.gameObject);
        }
        var slot = new GameObject("Slot").transform;
        var costText = new GameObject().AddComponent<Text>();
        var owned = new GameObject().AddComponent<Image>();
        var equipped = new GameObject().AddComponent<Image>();
        var toggle = new GameObject().AddComponent<Toggle>();
        Color enough = new Color(0, 1, 0), notEnough = new Color(1, 0, 0);
        var item = Make<UIItem>("m_itemParent", slot, "m_costText", costText, "m_ownedMarker", owned, "m_equippedMarker", equipped,
            "m_toggle", toggle, "m_moneyEnoughColor", enough, "m_moneyNotEnoughColor", notEnough);

        // The three flags act as owned, equipped and enough money: not owned shows the cost,
        // equipped shows its marker, and too little money colors the cost red.
        item.Refresh("a", false, true, false);
        var model = item.item;
        Assert.Equal("a", model.id);
        Assert.Same(slot, model.tsm.parent);
        // C0 formats as currency with no decimals in the current culture, so the expected text
        // follows the culture the tests run in.
        Assert.Equal(300.ToString("C0"), costText.text);
        Assert.Equal(notEnough, costText.color);
        Assert.Equal((true, false, true), (costText.enabled, owned.enabled, equipped.enabled));

        item.Refresh("a", true, false, true);
        // An id with no prefab changes nothing: the model of "a" stays and the flags of the
        // previous call still show.
        item.Refresh("missing", false, false, false);
        Assert.Same(model, item.item);
        Assert.Equal((false, true, false), (costText.enabled, owned.enabled, equipped.enabled));
        Assert.Equal(enough, costText.color);

        item.Refresh("b", true, true, true);
        Assert.Equal("b", item.item.id);
        // Switching to "b" replaces the model, so the slot still holds just one CarModel.
        Assert.Single(slot.GetComponentsInChildren<CarModel>());

        var selected = 0;
        item.onSelected = () => selected++;
        // Only switching the toggle on counts as a selection.
        toggle.isOn = true;
        toggle.isOn = false;
        Assert.Equal(1, selected);
    }

    [Fact]
    public void UIActiveShowsAndHidesTheScreen()
    {
        var ui = Make<UI>();
        // active maps straight onto the GameObject's own active state.
        ui.active = false;
        Assert.False(ui.gameObject.activeSelf);
        ui.active = true;
        Assert.True(ui.gameObject.activeInHierarchy);
    }
}
