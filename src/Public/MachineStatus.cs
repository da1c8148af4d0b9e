/*
 * Holds a machine's number label and sprite; no behavior.
 */
using UnityEngine;

namespace Public
{
	public class MachineStatus : MonoBehaviour
	{
		public UILabel machineNumber;

		public UISprite machineSprite;

        void Start()
		{

		}

		void Update()
		{

		}
	}
}
