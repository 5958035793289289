/// <summary>
/// The second camera of the credits scene: the same sub camera as in the fishing scene, which
/// draws the fishing line over the main view.
/// </summary>
public class Credit2ndCamObject : SecondCamObject
{
}
