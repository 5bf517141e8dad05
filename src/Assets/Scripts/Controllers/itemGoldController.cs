/*
 * A gold pickup with no minimap marker, whose particle emitter runs from setup until a reset stops
 * and clears it.
 */
using UnityEngine;

public class itemGoldController : itemController {

	public ParticleEmitter particles;

	protected override void Start() {
		base.Start();
	}

	public override void performSetup() {
		base.performSetup();

		particles.emit = true;

	}

	protected override void SetupMiniMap() {
		//gold gets no minimap display
	}

	public override void resetItem() {
		base.resetItem();
		
		particles.emit = false;
		particles.ClearParticles();
	}

}
