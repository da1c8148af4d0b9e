/*
 * Records which of a puzzle's nine pieces are collected.
 */
using UnityEngine;
using System;

namespace Lobby
{
	public class PuzzleData
	{
		public bool[] collected = new bool[9];
		public PuzzleData ()
		{
			for (int i = 0; i < 9; i++) {
				collected[i] = false;
			}
		}

		public void SetStatus (int a_status)
		{

			for (int i = 8; i >= 0; i--) {
				// Piece i reads bit 8-i, so status 5 (bits 0 and 2) marks pieces 8 and 6 and
				// counts 2.
				collected[i] = (a_status & (int)System.Math.Pow(2, System.Math.Abs(i - 8))) > 0;
			}
		}

		public int GetCollectNumber() {
			int num = 0;
			foreach (bool tmp in collected) {
				if (tmp) {
					num += 1;
				}
			}
			return num;
		}
	}
}
