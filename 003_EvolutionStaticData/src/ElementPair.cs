/*
 * Holds a fixed table of 43 named element pairs, each with an octave number and one frequency per
 * element, and hands rows out by position. The static constructor of ElementPairs fills the list
 * once, before the first GetPair call. Callers then read rows by index, so the order of the Add
 * calls is the lookup key.
 */
using System.Collections;

namespace Evolution.StaticData
{
	/// <summary>
	/// One table row: an octave group and two named elements, each with its own frequency.
	/// </summary>
	public class ElementPair
	{
		public int Octave;
		public string ElementA;
		public float FreqA;
		public string ElementB;
		public float FreqB;

		/// <summary>
		/// The frequencies arrive as double and are narrowed to float, so any digits beyond float
		/// precision are rounded away.
		/// </summary>
		public ElementPair(int octave, string elementA, double freqA, string elementB, double freqB)
		{
			Octave = octave;
			ElementA = elementA;
			ElementB = elementB;
			FreqA = (float)freqA;
			FreqB = (float)freqB;
		}

		/// <summary>
		/// The pair as "Helium -- Carbon", also where it is held as an object (string
		/// concatenation, list displays).
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} -- {1}", ElementA, ElementB);
		}
	}

	public static class ElementPairs
	{
		/// <summary>
		/// Holds every row in insertion order. It is filled only by the static constructor, and no
		/// shown code changes it afterwards.
		/// </summary>
		static ArrayList pairs;

		/// <summary>
		/// Valid indices run from 0 to 42. Any other index makes the ArrayList indexer throw
		/// ArgumentOutOfRangeException. The shared stored instance is returned, so writing to its
		/// public fields changes that row for every later caller.
		/// </summary>
		public static ElementPair GetPair(int index)
		{
			return pairs[index] as ElementPair;
		}

		/// <summary>
		/// Rows are added grouped by ascending octave: 5 at indices 0–3, 6 at 4–7, 7 at 8–16, 8 at
		/// 17–25 and 9 at 26–42. Inserting or reordering a line shifts every index after it.
		/// </summary>
		static ElementPairs()
		{
			pairs = new ArrayList();
			pairs.Add(new ElementPair(5, "Helium", 10.8239, "Carbon", 12.49662)); 
			pairs.Add(new ElementPair(5, "Lithium", 8.22065, "Fluorine", 9.93634)); 
			pairs.Add(new ElementPair(5, "Beryllium", 14.42678, "Oxygen", 10.82762)); 
			pairs.Add(new ElementPair(5, "Boron", 13.17201, "Nitrogen", 11.57223)); 
			pairs.Add(new ElementPair(6, "Neon", 9.64033, "Silicon", 8.17222)); 
			pairs.Add(new ElementPair(6, "Sodium", 9.03269, "Chlorine", 14.5475)); 
			pairs.Add(new ElementPair(6, "Magnesium", 8.78364, "Sulfur", 15.29699)); 
			pairs.Add(new ElementPair(6, "Aluminum", 8.33781, "Phosphorus", 15.56387)); 
			pairs.Add(new ElementPair(7, "Argon", 13.70463, "Cobalt", 11.28327)); 
			pairs.Add(new ElementPair(7, "Potassium", 13.85209, "Bromine", 9.68985)); 
			pairs.Add(new ElementPair(7, "Calcium", 13.68204, "Selenium", 9.7479)); 
			pairs.Add(new ElementPair(7, "Scandium", 12.91877, "Arsenic", 10.00717)); 
			pairs.Add(new ElementPair(7, "Titanium", 12.51547, "Germanium", 10.16662)); 
			pairs.Add(new ElementPair(7, "Vanadium", 12.13604, "Gallium", 10.37376)); 
			pairs.Add(new ElementPair(7, "Chromium", 12.0124, "Zinc", 10.71336)); 
			pairs.Add(new ElementPair(7, "Manganese", 11.68634, "Copper", 10.86603)); 
			pairs.Add(new ElementPair(7, "Iron", 11.59084, "Nickel", 11.30469)); 
			pairs.Add(new ElementPair(8, "Krypton", 9.46222, "Rhodium", 8.5388)); 
			pairs.Add(new ElementPair(8, "Rubidium", 9.36932, "Iodine", 15.37824)); 
			pairs.Add(new ElementPair(8, "Strontium", 9.25365, "Tellurium", 15.33626)); 
			pairs.Add(new ElementPair(8, "Yttrium", 9.18654, "Antimony", 15.70039)); 
			pairs.Add(new ElementPair(8, "Zirconium", 9.06922, "Tin", 15.90149)); 
			pairs.Add(new ElementPair(8, "Niobium", 8.98655, "Indium", 8.08362)); 
			pairs.Add(new ElementPair(8, "Molybdenum", 8.84331, "Cadmium", 8.17018)); 
			pairs.Add(new ElementPair(8, "Technetium", 8.70557, "Silver", 8.33997)); 
			pairs.Add(new ElementPair(8, "Ruthenium", 8.61596, "Palladium", 8.39738)); 
			pairs.Add(new ElementPair(9, "Xenon", 15.11863, "Lutetium", 13.09673)); 
			pairs.Add(new ElementPair(9, "Cesium", 15.02707, "Astatine", 11.9546)); 
			pairs.Add(new ElementPair(9, "Barium", 14.78245, "Polonium", 11.983)); 
			pairs.Add(new ElementPair(9, "Lanthanum", 14.69867, "Bismuth", 11.984)); 
			pairs.Add(new ElementPair(9, "Cerium", 14.63507, "Lead", 12.0354)); 
			pairs.Add(new ElementPair(9, "Praseodymium", 14.59414, "Thallium", 12.11815)); 
			pairs.Add(new ElementPair(9, "Neodymium", 14.42454, "Mercury", 12.2318)); 
			pairs.Add(new ElementPair(9, "Promethium", 14.38669, "Gold", 12.34378)); 
			pairs.Add(new ElementPair(9, "Samarium", 14.1284, "Uranium", 11.22869)); 
			pairs.Add(new ElementPair(9, "Europium", 14.05336, "Platinum", 12.40302)); 
			pairs.Add(new ElementPair(9, "Gadolinium", 13.81496, "Iridium", 12.49592)); 
			pairs.Add(new ElementPair(9, "Terbium", 13.742, "Osmium", 12.56144)); 
			pairs.Add(new ElementPair(9, "Dysprosium", 13.58996, "Rhenium", 12.69565)); 
			pairs.Add(new ElementPair(9, "Holmium", 13.48947, "Tungsten", 12.77653)); 
			pairs.Add(new ElementPair(9, "Erbium", 13.39519, "Tantalum", 12.87858)); 
			pairs.Add(new ElementPair(9, "Thulium", 13.32865, "Hafnium", 12.96695)); 
			pairs.Add(new ElementPair(9, "Ytterbium", 13.16957, "Radium", 11.5239)); 
		}
	}
}
