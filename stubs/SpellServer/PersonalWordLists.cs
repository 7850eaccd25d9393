// Replacement of the spell-check web service: the personal word lists, kept in memory per Basic user.
using System.Collections.Generic;
using System.Linq;
using BradaRel.model.xml.KTWlbWord;

namespace SpellServer {

	public class PersonalWordLists {

		private readonly Dictionary<string, List<word>> lists = new Dictionary<string, List<word>>( );

		private long nextId = 1;

		public word[] Words( string user ) {

			return List( user ).ToArray( );
		}

		// The next check accepts a marked word reported as correct (isAllowed true, name = the annotation's reason)
		// and marks a word added to the list (isAllowed false, with its annotation type and alternatives). A word
		// sent again replaces the earlier one and keeps its id.
		public word Add( string user, word added ) {

			List<word> list = List( user );
			word earlier = list.FirstOrDefault( w => Checker.Normalize( w.name ) == Checker.Normalize( added.name ) );
			added.id = earlier != null ? earlier.id : nextId++;
			added.idSpecified = true;
			added.isAllowedSpecified = true;
			if ( earlier != null ) {

				list.Remove( earlier );
			}
			list.Add( added );
			return added;
		}

		// The removed word, or null when the user has no word with that id.
		public word Remove( string user, long id ) {

			List<word> list = List( user );
			word removed = list.FirstOrDefault( w => w.id == id );
			if ( removed != null ) {

				list.Remove( removed );
			}
			return removed;
		}

		// The user's words by their normalized name; the checker accepts those with isAllowed and marks the others.
		public Dictionary<string, word> Accepted( string user ) {

			return List( user ).Where( w => Checker.Normalize( w.name ).Length > 0 ).ToDictionary( w => Checker.Normalize( w.name ) );
		}

		private List<word> List( string user ) {

			if ( !lists.TryGetValue( user, out List<word> list ) ) {

				list = new List<word>( );
				lists[user] = list;
			}
			return list;
		}
	}
}
