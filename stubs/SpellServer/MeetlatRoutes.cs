// Replacement of the meetlat web service: the routes under /api/meetlat/ that MeetlatWebService calls, answered by BradaRel's own MeetlatWebserviceStub.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using BradaRel.model.meetlat;
using BradaRel.model.meetlat.xml.DocumentDataGetResponse;
using BradaRel.model.meetlat.xml.DocumentDataSaveRequest;
using BradaRel.model.meetlat.xml.LabelsResponse;
using BradaRel.model.meetlat.xml.QuestionsResponse;
using BradaRel.model.meetlat.xml.TextTypesResponse;
using BradaRel.webservice.meetlat;

namespace SpellServer {

	public class MeetlatRoutes {

		// Scale of the stub's result text.
		private const int MaximumScore = 240;

		private readonly MeetlatWebserviceStub stub = new MeetlatWebserviceStub( );

		private int lastDataId;

		// path is the part after "meetlat/". What is not there is answered with a fault: the client needs a body to tell "no data".
		public void Answer( string method, string path, HttpListenerRequest request, HttpListenerResponse response ) {

			string[] parts = path.Split( '/' );
			if ( method == "GET" && path == "text-types" ) {

				OrderedDictionary kinds = stub.GetKindsOfText( ).Result;
				Server.WriteXml( response, new textTypesResponse { Item = kinds.Count == 0 ? (object)new textTypesResponseFault { message = "no text types" }
					: new textTypesResponseTextTypes { textType = kinds.Cast<DictionaryEntry>( ).Select( e => new textTypesResponseTextTypesTextType { id = (string)e.Key, Value = (string)e.Value } ).ToArray( ) } } );
			}
			else if ( method == "GET" && parts.Length == 3 && parts[0] == "text-types" && parts[2] == "labels" ) {

				OrderedDictionary labels = stub.GetLabels( parts[1] ).Result;
				Server.WriteXml( response, new labelsResponse { Item = labels.Count == 0 ? (object)new labelsResponseFault { message = "no labels" }
					: new labelsResponseLabels { label = labels.Cast<DictionaryEntry>( ).Select( e => new labelsResponseLabelsLabel { id = (string)e.Key, Value = (string)e.Value } ).ToArray( ) } } );
			}
			else if ( method == "GET" && parts.Length == 3 && parts[0] == "text-types" && parts[2] == "questions" ) {

				List<MeetlatQuestion> questions = Questions( parts[1], request.QueryString["label"] ?? "" );
				Server.WriteXml( response, new questionsResponse { Item = questions.Count == 0 ? (object)new questionsResponseFault { message = "no questions" }
					: new questionsResponseQuestions { question = questions.Select( ToXml ).ToArray( ) } } );
			}
			else if ( method == "POST" && path == "document-data" ) {

				var saved = Server.ReadXml<documentDataSaveRequest>( request, response )?.documentData;
				if ( saved != null ) {

					List<MeetlatQuestion> questions = Questions( saved.textType?.id, saved.label?.id ?? "" );
					new MeetlatDocumentData( new documentDataGetResponseDocumentData {
						answers = saved.answers?.Select( a => new documentDataGetResponseDocumentDataAnswer { questionId = a.questionId, possibleAnswerId = a.possibleAnswerId } ).ToArray( )
					} ).MergeAnswersIntoQuestions( questions );
					string id = ( ++lastDataId ).ToString( );
					WriteDocumentData( response, stub.SendDocumentData( id, saved.textType?.id, saved.label?.id ?? "", questions ).Result );
				}
			}
			else if ( method == "GET" && parts.Length == 2 && parts[0] == "document-data" ) {

				WriteDocumentData( response, stub.GetDocumentData( parts[1] ).Result );
			}
			else {

				response.StatusCode = 404;
			}
		}

		// The stub's questions of a kind of text. The stub gives most of them no id; they get their place in the list,
		// which is the same on every call, so the answers sent back can be matched.
		private List<MeetlatQuestion> Questions( string kindOfText, string label ) {

			return stub.GetQuestions( kindOfText, label ).Result.Select( ( q, i ) => q.Id != null ? q
				: new MeetlatQuestion( "q" + ( i + 1 ), q.Category, q.KindOfText, "", q.MeasuringPoint, q.GetQuestionText( ), "", "", "", "", "0", "", q.Weight.ToString( ), "", "", q.UseKTOnly, "" ) {
					KTCategories = q.KTCategories,
					PossibleAnswers = q.PossibleAnswers
				} ).ToList( );
		}

		private static questionsResponseQuestionsQuestion ToXml( MeetlatQuestion q ) {

			return new questionsResponseQuestionsQuestion {
				id = q.Id,
				category = q.Category,
				measuringPoint = q.MeasuringPoint,
				text = q.GetQuestionText( ),
				weight = q.Weight,
				area = q.Area,
				parts = q.Parts,
				useKTOnly = q.UseKTOnly,
				ktCategories = q.KTCategories.ToArray( ),
				possibleAnswers = q.PossibleAnswers.Select( a => new questionsResponseQuestionsQuestionPossibleAnswer { id = a.Value.Value, order = a.Key, Value = a.Value.Text } ).ToArray( )
			};
		}

		// The stored result as the client reads it: the answers (merged back into the questions), the stub's score,
		// result text and measuring points, and per category the stub's score of that category's questions.
		private void WriteDocumentData( HttpListenerResponse response, MeetlatDocumentData data ) {

			if ( data == null ) {

				Server.WriteXml( response, new documentDataGetResponse { Item = new documentDataGetResponseFault { message = "no document data" } } );
				return;
			}
			List<MeetlatQuestion> questions = Questions( data.DocumentType, data.LabelId );
			data.MergeAnswersIntoQuestions( questions );
			Server.WriteXml( response, new documentDataGetResponse {
				Item = new documentDataGetResponseDocumentData {
					id = data.MeetlatDataId,
					textType = new documentDataGetResponseDocumentDataTextType { id = data.DocumentType, Value = (string)stub.GetKindsOfText( ).Result[data.DocumentType] },
					label = new documentDataGetResponseDocumentDataLabel { id = data.LabelId, Value = (string)stub.GetLabels( data.DocumentType ).Result[data.LabelId] },
					answers = questions.Where( q => q.Answer.Answered ).Select( q => new documentDataGetResponseDocumentDataAnswer { questionId = q.Id, possibleAnswerId = q.Answer.Value } ).ToArray( ),
					score = new documentDataGetResponseDocumentDataScore {
						value = (float)data.Score,
						resultText = data.ResultText,
						measuringPoints = data.MeasuringPointsResults.SelectMany( c => c.Value.Select( p => new documentDataGetResponseDocumentDataScoreMeasuringPoint { description = p.Item1, resultText = p.Item2, category = c.Key } ) ).ToArray( ),
						categories = new documentDataGetResponseDocumentDataScoreCategories {
							category = data.MeasuringPointsResults.Keys.Select( c => new documentDataGetResponseDocumentDataScoreCategoriesCategory {
								name = c,
								score = Points( stub.CalculateScore( questions.Where( q => q.Category == c ).ToList( ) ) )
							} ).ToArray( )
						}
					}
				}
			} );
		}

		// A score of the stub (a fraction) in the points of its result text; "-" when nothing in the category counts.
		private static string Points( double score ) {

			return double.IsNaN( score ) ? "-" : Math.Round( score * MaximumScore ).ToString( );
		}
	}
}
