// Stand-in for FxPro / BloomPro: the effect quality levels its bloom settings name.
public enum EffectsQuality
{
	High,
	Normal,
	Fast
}
