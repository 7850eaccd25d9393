// Replacement of the spell-check web service: checks the tokens of a document against the Frisian word list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BradaRel.model.xml.OfficeCheckDocumentRequest;
using BradaRel.model.xml.OfficeCheckDocumentResponse;
using Configuration = BradaRel.OfficeConfigurationResponse.configuration;
using UserWord = BradaRel.model.xml.KTWlbWord.word;

namespace SpellServer {

	public class Checker {

		public const string Stavering = "STAVERING";

		public const string Dubbel = "DUBBEL";

		private const int MaxSuggestions = 5;

		private static readonly char[] SentenceEnds = { '.', '!', '?' };

		private readonly HashSet<string> words;

		public Checker( string wordListFile ) {

			words = new HashSet<string>( File.ReadAllLines( wordListFile ).Select( Normalize ).Where( w => w.Length > 0 ) );
		}

		// The word as it is looked up: curly apostrophes made straight, the non-letters around it cut off, lower case.
		// Empty for a token without letters.
		public static string Normalize( string text ) {

			string word = ( text ?? "" ).Replace( '\u2019', '\'' );
			int start = 0;
			int end = word.Length;
			while ( start < end && !char.IsLetter( word[start] ) ) {

				start++;
			}
			while ( end > start && !char.IsLetter( word[end - 1] ) ) {

				end--;
			}
			return word.Substring( start, end - start ).ToLowerInvariant( );
		}

		// userWords: the user's own list by normalized word. A word with isAllowed is accepted as well and offered as a
		// suggestion; one without is marked under its annotation type, with its alternatives as the suggestions.
		public msdocumentresponse Check( msdocumentrequest request, IDictionary<string, UserWord> userWords, Configuration configuration ) {

			var accepted = new HashSet<string>( userWords.Where( w => w.Value.isAllowed ).Select( w => w.Key ) );
			var annotations = new List<annotation>( );
			int wordCount = 0;
			int sentences = 0;
			bool inSentence = false;
			tokensToken previous = null;
			foreach ( tokensToken token in request.tokens ?? new tokensToken[0] ) {

				string text = ( token.Value ?? "" ).Trim( );
				string word = Normalize( text );
				// Punctuation, digits and anything with a digit in it (codes, dates, amounts) is not checked.
				if ( word.Length > 0 && !text.Any( char.IsDigit ) ) {

					wordCount++;
					inSentence = true;
					if ( userWords.TryGetValue( word, out UserWord own ) && !own.isAllowed ) {

						annotations.Add( Unknown( token, text, word, own.subCategory, own.alternatives ?? new string[0] ) );
					}
					else if ( !words.Contains( word ) && !accepted.Contains( word ) ) {

						annotations.Add( Unknown( token, text, word, Stavering, Suggestions( word, accepted ) ) );
					}
					if ( previous != null && Normalize( previous.Value ) == word ) {

						annotations.Add( Doubled( previous, token ) );
					}
					previous = char.IsLetter( text[text.Length - 1] ) ? token : null;
				}
				else {

					previous = null;
				}
				if ( inSentence && text.IndexOfAny( SentenceEnds ) >= 0 ) {

					sentences++;
					inSentence = false;
				}
			}
			if ( inSentence ) {

				sentences++;
			}

			var problemSizes = configuration.annotationTypes.Select( t => new label {
				name = t.id,
				score = wordCount == 0 ? 0 : (double)annotations.Count( a => a.annotationType == t.id ) / wordCount,
				scoreSpecified = true
			} );
			return new msdocumentresponse {
				annotations = annotations.ToArray( ),
				assignments = new[] {
					new assignment { assignmentType = "level-label", labels = new[] { new label { name = Level( wordCount, sentences ) } } },
					new assignment { assignmentType = "problem-sizes", labels = problemSizes.ToArray( ) }
				},
				elearning = ELearning( annotations, configuration )
			};
		}

		// The level follows the average sentence length in words alone: under 8 words A1, under 11 A2, under 15 B1,
		// under 20 B2, under 25 C1, longer C2. A sentence ends at a token with . ! or ?, or at the end of the text.
		private static string Level( int wordCount, int sentences ) {

			double average = sentences == 0 ? 0 : (double)wordCount / sentences;
			if ( average < 8 ) {

				return "A1";
			}
			else if ( average < 11 ) {

				return "A2";
			}
			else if ( average < 15 ) {

				return "B1";
			}
			else if ( average < 20 ) {

				return "B2";
			}
			else if ( average < 25 ) {

				return "C1";
			}
			return "C2";
		}

		private static annotation Unknown( tokensToken token, string text, string word, string type, IEnumerable<string> suggestions ) {

			return new annotation {
				annotationType = type,
				reason = word,
				labels = suggestions.Select( ( s, i ) => new label {
					name = MatchCase( s, text ),
					order = ( i + 1 ).ToString( )
				} ).ToArray( ),
				positionReferences = new[] { Reference( token ) }
			};
		}

		// Covers the word and its repeat, so the one alternative (the word once) undoes the doubling.
		private static annotation Doubled( tokensToken first, tokensToken second ) {

			return new annotation {
				annotationType = Dubbel,
				reason = Normalize( second.Value ),
				labels = new[] { new label { name = first.Value.Trim( ), order = "1" } },
				positionReferences = new[] { Reference( first ), Reference( second ) }
			};
		}

		private static positionReference Reference( tokensToken token ) {

			return new positionReference { idReference = token.id, text = token.Value };
		}

		// The closest words of the list and the user's words: at most 1 edit away for words of up to 3 letters,
		// at most 2 for longer ones; by distance, then alphabetically.
		private IEnumerable<string> Suggestions( string word, ICollection<string> userWords ) {

			int limit = word.Length <= 3 ? 1 : 2;
			return words.Union( userWords )
				.Where( w => Math.Abs( w.Length - word.Length ) <= limit )
				.Select( w => new { Word = w, Distance = Distance( word, w ) } )
				.Where( c => c.Distance <= limit )
				.OrderBy( c => c.Distance ).ThenBy( c => c.Word, StringComparer.Ordinal )
				.Take( MaxSuggestions )
				.Select( c => c.Word );
		}

		// Levenshtein distance: insertions, deletions and substitutions of one character.
		private static int Distance( string a, string b ) {

			int[] row = Enumerable.Range( 0, b.Length + 1 ).ToArray( );
			for ( int i = 1; i <= a.Length; i++ ) {

				int diagonal = row[0];
				row[0] = i;
				for ( int j = 1; j <= b.Length; j++ ) {

					int above = row[j];
					row[j] = Math.Min( Math.Min( row[j] + 1, row[j - 1] + 1 ), diagonal + ( a[i - 1] == b[j - 1] ? 0 : 1 ) );
					diagonal = above;
				}
			}
			return row[b.Length];
		}

		// A suggestion for "Moandie" is "Moandei", for "MOANDIE" "MOANDEI".
		private static string MatchCase( string suggestion, string text ) {

			string letters = new string( text.Where( char.IsLetter ).ToArray( ) );
			if ( letters.Length > 1 && letters == letters.ToUpperInvariant( ) ) {

				return suggestion.ToUpperInvariant( );
			}
			if ( letters.Length > 0 && char.IsUpper( letters[0] ) ) {

				return char.ToUpperInvariant( suggestion[0] ) + suggestion.Substring( 1 );
			}
			return suggestion;
		}

		// A link to the exercises of the type found most, in configured order on a tie; none for a clean text.
		private static msdocumentresponseElearning ELearning( List<annotation> annotations, Configuration configuration ) {

			var type = configuration.annotationTypes
				.Where( t => annotations.Any( a => a.annotationType == t.id ) )
				.OrderByDescending( t => annotations.Count( a => a.annotationType == t.id ) )
				.FirstOrDefault( );
			if ( type == null ) {

				return null;
			}
			return new msdocumentresponseElearning {
				elearningModule = new msdocumentresponseElearningElearningModule {
					title = type.display?.name ?? type.id,
					annotationType = type.id,
					href = "elearning/" + type.id
				}
			};
		}
	}
}
