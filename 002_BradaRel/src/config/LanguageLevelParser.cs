/*
 * Maps the gap between a calculated and a desired language level to one of five colors read from
 * configuration. The color list is built lazily on first use from a pipe-separated setting and
 * then kept in a static field. If the setting has too few entries or any entry fails to parse, the
 * list stays empty and every lookup returns black. Levels are parsed by name into the
 * LanguageLevel enum, so the difference follows the enum's numeric values.
 */
using BradaRel.controllers;
using BradaRel.diagnostics;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace BradaRel.config
{
	public class LanguageLevelParser
	{
		static readonly ILog log = LogManager.GetLogger(typeof(LanguageLevelParser));

		private static List<Color> _LabelColorsList;
		private static List<Color> LabelColorsList
		{
			get
			{
				if (_LabelColorsList == null)
				{
					_LabelColorsList = new List<Color>();
					string[] Colors = KTConfigController.GetConfiguration().LanguageLevelColors.Split('|');

					// Fewer than five entries leave the list empty. More than five are all parsed,
					// but only the first five are ever used.
					if (Colors.Length < 5)
					{
						log.Error("Invalid label color configuration, need 5 colors but found " + Colors.Length);
					}
					else
					{
						try
						{
							for (int Index = 0; Index < Colors.Length; ++Index)
							{
								_LabelColorsList.Add(ColorTranslator.FromHtml(Colors[Index]));
							}
						}
						catch (Exception)
						{
							// The number of colors already added equals the index of the entry
							// that failed to parse.
							log.Error("Invalid label color configured: " + Colors[_LabelColorsList.Count]);
							_LabelColorsList = new List<Color>();
						}
					}
				}

				return _LabelColorsList;
			}
		}

		public static LanguageLevel Parse(string levelString)
		{
			return (LanguageLevel)Enum.Parse(typeof(LanguageLevel), levelString);
		}

		public static Color GetLevelLabelColor(string calculatedLevel, string desiredLevel)
		{
			if (LabelColorsList.Count == 0)
			{
				return Color.Black;
			}
			else
			{
				// Example: a calculated level two steps above the desired one gives index 2. A
				// level at or below the desired one gives index 0, and four or more above gives
				// index 4.
				int LevelDiff = GetLevelDifference(calculatedLevel, desiredLevel);
				if (LevelDiff <= 0)
				{
					return LabelColorsList[0];
				}
				else if (LevelDiff == 1)
				{
					return LabelColorsList[1];
				}
				else if (LevelDiff == 2)
				{
					return LabelColorsList[2];
				}
				else if (LevelDiff == 3)
				{
					return LabelColorsList[3];
				}
				else
				{
					return LabelColorsList[4];
				}
			}
		}

		private static int GetLevelDifference(string levelString, string desiredLevelString)
		{
			LanguageLevel Level = LanguageLevelParser.Parse(levelString);
			LanguageLevel DesiredLevel = LanguageLevelParser.Parse(desiredLevelString);
			return (int)Level - (int)DesiredLevel;
		}
	}
}
