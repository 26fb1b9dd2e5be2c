// Effect component: the camera move of cam_set, for prefabs that carry a second one.
public class cam_set2 : cam_set {
}
