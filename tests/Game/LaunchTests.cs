/*
 * Checks the launch by integrating the velocity PropelRigidbody sets. Under constant gravity, a
 * body at p0 moving at v is at p0 + v t + ½ g t² after time t. This is evaluated at t = 1.5, the
 * time passed to CalculateVelocity, and compared within 0.001.
 */
using Dallatia;
using UnityEngine;
using Xunit;

// Launching a body at a target: TrajectoryMath's velocity handed to PropelRigidbody (an IPropelBehavior), and the MD5 digest helper.
[Collection("Launchie")]
public class LaunchTests : GameTest
{
	/// <summary>
	/// In the second case, sideways offsets of 0.3 and 0.2 are not aimed at, so the body lands
	/// straight above the start, 5 up.
	/// </summary>
	[Theory]
	[InlineData(10, 2, -6, 10, 2, -6)]
	[InlineData(0.3f, 5, 0.2f, 0, 5, 0)]
	public void ABodyPropelledAtATargetFallsOntoIt(float x, float y, float z, float landX, float landY, float landZ)
	{
		Vector3 start = new Vector3(1, 1, 1);
		IPropelBehavior body = Make<PropelRigidbody>("Crate", null, new GameObject("Crate", typeof(Rigidbody)));
		body.React(TrajectoryMath.CalculateVelocity(start, start + new Vector3(x, y, z), 1.5f));
		Vector3 v = ((Component)body).GetComponent<Rigidbody>().velocity;
		Vector3 landed = start + v * 1.5f + 0.5f * Physics.gravity * 1.5f * 1.5f;
		Assert.True(Vector3.Distance(start + new Vector3(landX, landY, landZ), landed) < 0.001f, landed.ToString());
	}

	[Fact]
	public void Md5DigestIsLowercaseHexWithLeadingZerosKept()
	{
		// Both digests contain bytes below 0x10, such as 00 and 04 in the first. A formatter that
		// dropped a byte's leading zero would give a shorter string.
		Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", MD5Wrapper.Md5Sum(""));
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Wrapper.Md5Sum("abc"));
	}
}
