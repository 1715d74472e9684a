/*
 * Serves fixed cannon and bomb stats from one lazily created instance. The tables for reload,
 * damage, range and freeze each hold 30 entries in rows of six and are read by a raw index. The
 * price table has six entries, so any index outside its range throws IndexOutOfRangeException.
 * GetValue reads price with a 1-based type.
 */
using UnityEngine;

namespace GalaxyDefenseII
{
	public class Cannon {
		private static Cannon instance;
		private int priceBom = 10;
		private int dameBom = 5000;
		private float timeReloadBom = 30f;

		private float[] timeReload = new float[] { 
			0.1f, 0.1f, 4f, 0.1f, 0.5f, 2f,
			0.1f, 0.1f, 6f, 0.1f, 0.5f, 3.5f,
			0.1f, 0.1f, 9f, 0.1f, 0.5f, 5f,
			0.1f, 0.1f, 12f, 0.1f, 0.5f, 7f,
			0.1f, 0.1f, 15f, 0.1f, 0.5f, 10f
		};
		
		private int[] dame = new int[] { 
		   3, 6, 0, 8, 40, 180,
		   6, 12, 0, 16, 80, 630,
		   12, 24, 0, 32, 160, 1800,
		   24, 48, 0, 64, 320, 5040,
		   48, 96, 0, 128, 640, 14400
		};
		
		private int[] price = new int[] { 
			10, 20, 30, 40, 50, 80
		};
		
		private float[] range = new float[] {
			1.5f, 1.5f, 1.6f, 1.7f, 2f, 2.1f,
			1.8f, 1.6f, 1.7f, 1.8f, 2.15f, 2.5f,
			2f, 1.8f, 1.9f, 2f, 2.3f, 3f,
			2f, 2f, 2.1f, 2.2f, 2.45f, 3.5f,
			2f, 2.1f, 2.3f, 2.5f, 2.7f, 4f
		};
		
		/// <summary>
		/// Only the third column of each row is non-zero here, and those are the same entries whose
		/// damage is 0.
		/// </summary>
		private float[] timeFreeze = new float[] {
			0, 0, 1.5f, 0, 0, 0,
			0, 0, 2f, 0, 0, 0,
			0, 0, 3f, 0, 0, 0,
			0, 0, 4f, 0, 0, 0,
			0, 0, 5f, 0, 0, 0,
		};
		
		public static Cannon Instance {
			get {
				if (instance == null) {
					instance = new Cannon();
				}
				
				return instance;
			}
		}

		public int GetPriceBom() {
			return priceBom;
		}

		public int GetDameBom() {
			return dameBom;
		}
		
		public float GetReloadBom() {
			return timeReloadBom;
		}
		
		public float GetTimeReload(int typeOfCannon) {
			return timeReload[typeOfCannon];
		}
		
		public int GetDame(int typeOfCannon) {
			return dame[typeOfCannon];
		}
		
		public int GetPrice(int typeOfCannon) {
			return price[typeOfCannon];
		}
		
		public float GetRange(int typeOfCannon) {
			return range[typeOfCannon];
		}
		
		public float GetTimeFreeze(int typeOfCannon) {
			return timeFreeze[typeOfCannon];
		}
		
		public int GetValue(int typeOfCannon, int levelOfCannon) {
			int value = price[typeOfCannon - 1];
			for (int level = 2; level <= levelOfCannon; level++) {
				// The price triples with each level; for type 1 at level 3 the total is 10 + 30 +
				// 90 = 130.
				int currentPrice = price[typeOfCannon - 1] * (int)Mathf.Pow(3, (level - 1));
				value += currentPrice;
			}
			
			// Integer division rounds down, so the 130 from the example returns 43.
			return value / 3;
		}
	}
}
