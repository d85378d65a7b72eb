// Stand-in for EnergyBarFollowObject, a component of the Energy Bar Toolkit asset: no member of it is called.
public class EnergyBarFollowObject : UnityEngine.MonoBehaviour { }
