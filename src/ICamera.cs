/// <summary>
/// A truck camera kind; the kinds that register themselves are kept by CameraManager.
/// </summary>
public interface ICamera
{
}
