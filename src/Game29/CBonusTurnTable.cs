/*
 * Spins a wheel pin in phases driven by tick(): it speeds up, coasts, slows onto a target angle,
 * then wobbles around it with a damped swing. setAward picks a target of 45, 90 or 135 degrees at
 * random, negated for index 2, and startRotate arms the spin. Finish fires once as the wobble
 * begins, and directRotateTo snaps the pin and re-arms Finish. OnAniFinish relays its index to
 * PlayAniFinish.
 */
using UnityEngine;

namespace Game29
{
	public class CBonusTurnTable : MonoBehaviour {

		public GameObject	pin;
		public delegate void	Delegate();
		public Delegate	Finish;
		public delegate void	AniDelegate(int index);
		public AniDelegate PlayAniFinish;
		public bool bCounterclockwise;

		private bool	m_bOneTime;
		private bool m_bPlay;

		public void tick()
		{
			if (m_bPlay == false)
			{
				return;
			}
				// Status 0 is idle, 1 is spinning and 2 is the wobble.
				if(status == 0){
				}else if(status == 1){
					counter++;
					// Force starts at 1 and grows by 1.2 per tick, capped at 45, which it reaches
					// by about tick 21. It then coasts at full speed until tick 60.
					if(counter < accTimeUnder){
						if(counter == 5) 
						{
							SoundManager.GetInstance.PlayMusic( SoundManager.GetInstance.GetSound(34), 0);
						}
						force *= acc;
						if(force > topSpeed){
							force = topSpeed;
						}
					}else if(counter == countStopAt){
						// Example: totalSpin 400, destination 90, 2 extra turns. Then trimedDegree
						// is 40, difference is 770 and hopeFinalDestination is 1170, which is 90
						// modulo 360. At force 45 the slowdown per tick, delta, is
						// 45/(770*2/45+2), about 1.24.
						trimedDegree = totalSpin % 360;
						difference = destination - trimedDegree;
						difference += (int)(Random.value * 5 + minimumRotate) * 360;
						hopeFinalDestination = totalSpin + difference;
						delta = force / (difference * 2 / force + remainForce);
					}else if(counter > countStopAt){
						force -= delta;
						// remainForce makes the braking cover a little more than difference, so
						// this check stops the spin with some force left, and that force becomes
						// the wobble's amplitude.
						if(totalSpin + force >= hopeFinalDestination){
							shmForce = force;
							status = 2;
						}
					}
					if(force > 0){
						if(bCounterclockwise == true)
						{
							oyi.z = force;
						}else{
							oyi.z = force * -1;
						}
						pin.transform.Rotate(oyi);
						totalSpin += force;
					}else{
						status = 2;
					}
				}else if(status == 2){
					shmDegree += shmShakeDegree;
					shmForce *= shmForceDec;
					if(bCounterclockwise == true)
					{
						// The angle swings around the target by shmForce*cos(shmDegree), and
						// shmForce shrinks by shmForceDec each tick until it is under 0.1.
						tempVector.z = hopeFinalDestination + shmForce * Mathf.Cos(shmDegree);
					}else{
						tempVector.z = (hopeFinalDestination*-1) - shmForce * Mathf.Cos(shmDegree);
					}
					pin.transform.localEulerAngles = tempVector;
					// m_bOneTime is cleared only by directRotateTo, so the next spin raises Finish
					// only after that call.
					if(Finish != null && m_bOneTime == false)
					{
						m_bOneTime = true;
						SoundManager.GetInstance.StopMusic(0);
						Finish();
					}
					if(shmForce < 0.1){
						status = 0;
						totalSpin = hopeFinalDestination;
					}
				}

		}
		private Vector3 oyi = new Vector3(0f,0f,1f);
		private Vector3 tempVector = new Vector3(0f,0f,0f);
		public float remainForce = 2;

		private float acc = 1.2f;
		private int accTimeUnder = 30;

		private float topSpeed = 45;
		private int countStopAt = 60;
		private int counter;
		
		private int status;

		public int minimumRotate = 2;

		private float totalSpin;
		private float force;
		private float destination = 90;
		private float delta = 999;


		public float shmShakeDegree = 1;
		public float shmForceDec = 0.9f;
		private float shmDegree;
		private float shmForce;
		private float hopeFinalDestination;
		private float trimedDegree;
		
		private float difference;

		private int[] Award = new int[3]{45, 90, 135};
		
		public void setAward(int index){
			if(index == 2){
				startRotate(-Award[Random.Range(0,3)]);
			}else if(index == 1)
			{
				startRotate(Award[Random.Range(0,3)]);
			}
		}

		public void startRotate(float destinationDegree){
			shmDegree = 0;
			counter = 0;
			force = 1;
			// Wraps totalSpin into 0 to 360 so that a new spin's target arithmetic starts from one
			// turn.
			totalSpin = totalSpin % 360;
			destination = destinationDegree;

			if(bCounterclockwise == true)
			{
				tempVector.z = totalSpin;
			}else{
				tempVector.z = totalSpin*-1;
			}
			pin.transform.localEulerAngles = tempVector;
			status = 1;
			m_bPlay = true;
		}
		
		public int getCurrentStatus(){
			return status;
		}
		
		public void directRotateTo(float degree){
			m_bOneTime = false;
			totalSpin = 0;
			tempVector.z = degree;
			pin.transform.localEulerAngles = tempVector;
			m_bPlay = false;
		}
		
		public void OnAniFinish(int index)
		{
			if(PlayAniFinish != null)
			{
				PlayAniFinish(index);
			}
		}
	}
}
