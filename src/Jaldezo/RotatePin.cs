/*
 * Spins a pin frame by frame so that it lands on a requested angle. startRotate sets status 1, and
 * Update then accelerates, holds speed and brakes toward a computed target. Status 2 settles the
 * pin with a damped wobble before it returns to idle at status 0. totalSpin, the count of degrees
 * turned, is shared by all three phases, and ccw flips the sign of every applied angle.
 */
using UnityEngine;

namespace Jaldezo
{
    public class RotatePin : MonoBehaviour
    {
        public GameObject pin;
        public float remainForce = 2f;

        float acc = 1.2f;
        int counter;
        int status = 0;
        public int minimumRotate = 2;
        int accTimeUnder = 30;
        float topSpeed = 45;
        int countStopAt = 60;

        public bool ccw = true;

        float totalSpin;
        float force;
        public float shmShakeDegree = 1.0f;
        float shmDegree;
        public float shmForceDec = 0.9f;

        float shmForce;

        float destination = 90;
        float hopeFinalDestination;
        float delta = 999;

        float trimedDegree, difference;

        Vector3 oyi = new Vector3(0, 0, 1);
        Vector3 tempVector = new Vector3(0, 0, 0);


        public BonusPlate mother;
        public OutFrame outerFrame;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (status == 0)
            {
                return;
            }
            else if (status == 1) //meet it
            {
                counter++;
                // Speed follows the frame count, not elapsed time. Before frame 30 force is
                // multiplied by 1.2 from a start of 1, so it reaches the cap of 45 after about 21
                // frames; frames 30 to 59 keep that speed.
                if (counter < accTimeUnder)
                {
                    force = force * acc;
                    if (force > topSpeed)
                    {
                        force = topSpeed;
                    }
                }
                else if (counter == countStopAt)
                {
                    // At frame 60 the target is fixed. With totalSpin mod 360 at 100, destination
                    // 90, minimumRotate 2 and a random part of 0, the pin has -10 + 720 = 710 more
                    // degrees to turn.
                    trimedDegree = totalSpin % 360;
                    difference = destination - trimedDegree;
                    difference = difference + ((int)(UnityEngine.Random.value*5) + minimumRotate) * 360;
                    hopeFinalDestination = totalSpin + difference;
                    // Braking linearly by delta lasts force/delta frames at about force/2 degrees
                    // per frame, so the braking distance comes to difference plus
                    // remainForce*force/2. With force 45 and difference 710, delta is 45/(31.6+2)
                    // ≈ 1.34.
                    delta = force / ((difference * 2 / force + remainForce));
                }
                else if (counter > countStopAt)
                {
                    force = force - delta;
                    // The wobble takes over on the frame that would reach or pass the target, and
                    // the speed left at that point becomes its amplitude.
                    if (totalSpin + force >= hopeFinalDestination)
                    {
                        shmForce = force;
                        status = 2;
                    }
                }
                if (force > 0)
                {
                    if (ccw)
                        oyi.z = force;
                    else
                        oyi.z = force * -1;

                    pin.transform.Rotate(oyi);
                    totalSpin = totalSpin + force;
                }
                else
                {
                    status = 2;
                }

                if (outerFrame != null)
                {
                    // The angle is passed as 360 minus the angle mod 360: the target once the
                    // wobble starts, otherwise the live position.
                    if (status == 2)
                        outerFrame.bigPointSbark(360 - hopeFinalDestination % 360);
                    else
                        outerFrame.bigPinNowAt(360 - totalSpin % 360);
                }

            }
            else if (status == 2) //shake
            {
                // The wobble sets the angle outright to the target plus shmForce*cos(shmDegree).
                // Because shmForce shrinks by shmForceDec each frame, an amplitude of 45 at 0.9
                // falls below 0.1 after about 58 frames.
                shmDegree = shmDegree + shmShakeDegree;
                shmForce = shmForce * shmForceDec;
                if (ccw)
                    tempVector.z = hopeFinalDestination + shmForce * Mathf.Cos(shmDegree);
                else
                    tempVector.z = (hopeFinalDestination * -1) - shmForce * Mathf.Cos(shmDegree);

                pin.transform.localEulerAngles = tempVector;
                if (mother != null)
                {
                    if (mother.rollingbg != null)
                        mother.rollingbg.Stop();
                }

                if (shmForce < 0.1)
                {
                    status = 0;
                    totalSpin = hopeFinalDestination;
                }
            }
        }

        /// <summary>
        /// start rotating
        /// </summary>
        /// <param name="destinationDegree"> set destination = 0 if you want the thing stop at 12 o'clock </param>
        public void startRotate(float destinationDegree)
        {
            shmDegree = 0;

            counter = 0;
            force = 1;
            // Reducing to 0–360 keeps totalSpin small across many spins; the pin is snapped to
            // that angle before spinning restarts at force 1.
            totalSpin = (totalSpin % 360);
            destination = destinationDegree;

            if (ccw)
                tempVector.z = totalSpin;
            else
                tempVector.z = totalSpin * -1;

            pin.transform.localEulerAngles = tempVector;

            status = 1;
        }

		public int getCurrentStatus() {
			return status;
		}

		public void directRotateTo(float degree) {
			// Places the pin without animation and restarts the spin count at zero, which the next
			// startRotate uses as its start angle.
			totalSpin = 0;
			
			tempVector.z = degree;
			
			pin.transform.localEulerAngles = tempVector;
		}
    }
}
