using BundleFramework.AD;

// Hands on the UnityAdImpl of its own GameObject as the reward video implementation.
public class UnityRewardVideoAdImpl : RewardVideoAdHandlerMB
{
    public override IRewardVideoAdHandler Handler
    {
        get
        {
            return GetComponent<UnityAdImpl>();
        }
    }
}
