// The Sydetec level "downtown": scene links (0 from the sandbox's exit, 1 for the informant's ride), the way back to
// the sandbox, a parked car with its entry zone, a witness and a world item.
// Same top-down camera as the sandbox: world (x, z) is at screen pixel (960 + 50x, 540 + 50z).
using Sydetec;
using UnityEngine;
using static SydetecParts;

public static class SydetecDowntown
{
    public static void Build()
    {
        SceneController scene = new GameObject("SceneController").AddComponent<SceneController>();
        scene.sceneLinks.Add(Child(scene.gameObject, "Link0", Vector3.zero).transform);
        scene.sceneLinks.Add(Child(scene.gameObject, "Link1", new Vector3(-10f, 0f, 4f)).transform);

        Floor();

        Exit("ToSandbox", new Vector3(-17f, 0f, -4f), "sandbox", 1);

        GameObject car = new GameObject("Car");
        car.transform.position = new Vector3(8f, 0f, 4f);
        car.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
        Vehicle vehicle = car.AddComponent<Vehicle>();
        SelectableObject selectable = MakeSelectable(car, SelectableType.Vehicle, "Car");
        selectable.vehicle = vehicle;
        selectable.mesh = car.AddComponent<MeshRenderer>();
        GameObject zone = Child(car, "CarZone", Vector3.zero);
        zone.layer = IgnoreRaycastLayer;
        BoxCollider area = zone.AddComponent<BoxCollider>();
        area.isTrigger = true;
        area.size = new Vector3(6f, 2f, 6f);
        zone.AddComponent<TriggerVehicleEnter>().vehicle = vehicle;

        Npc(null, "Witness", Factions.Civilians, 20, new Vector3(-6f, 0f, -6f), 0f, 3f);
        PlaceItem(201, "Notebook", new Vector3(3f, 0f, -4f));
    }
}
