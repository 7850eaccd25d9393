/*
 * Deserializes a fixed server check response and asserts how KTEvaluateResponse turns it into
 * annotations, ordered alternatives, comments, token ids, per-type scores and a language level.
 */
using System.Collections.Generic;
using System.Linq;

using BradaRel.controllers;
using BradaRel.model.documentobjects;
using BradaRel.model.xml.OfficeCheckDocumentResponse;
using BradaRel.webservice;
using BradaRel.webservice.messages;

using Xunit;

namespace Tests {

	// The check response as the server sends it, read into annotations with their alternatives.
	[Collection( "Outlook" )]
	public class EvaluateResponseTests {

		/// <summary>
		/// Two annotations: a STAVERING one whose labels hold two alternatives (order 2, then 1)
		/// and one comment label, and one of UNKNOWN_TYPE. The problem-sizes assignment gives
		/// STAVERING the score 0.25.
		/// </summary>
		private const string Response = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ms-document-response>
	<annotations>
		<annotation>
			<annotationType>STAVERING</annotationType>
			<reason>hus</reason>
			<labels>
				<label><name>hûs</name><order>2</order><comment>false</comment></label>
				<label><name>hun</name><order>1</order><comment>false</comment></label>
				<label><name>Stiet net yn de list</name><order>1</order><comment>true</comment></label>
			</labels>
			<positionReferences><positionReference><idReference>03</idReference><text>hus</text></positionReference></positionReferences>
		</annotation>
		<annotation>
			<annotationType>UNKNOWN_TYPE</annotationType>
			<labels />
			<positionReferences><positionReference><idReference>01</idReference><text>Dit</text></positionReference></positionReferences>
		</annotation>
	</annotations>
	<assignments>
		<assignment><assignmentType>problem-sizes</assignmentType><labels><label><name>STAVERING</name><score>0.25</score><comment>false</comment></label></labels></assignment>
	</assignments>
</ms-document-response>";

		[Fact]
		public void ResponseBecomesAnnotationsOfConfiguredTypesWithOrderedAlternatives( ) {

			KTEvaluateResponse response = new KTEvaluateResponse( WebServiceHelper.Deserialize<msdocumentresponse>( Response ) );

			List<Annotation> annotations = response.getAnnotations( );

			// Only the STAVERING annotation remains, so the UNKNOWN_TYPE annotation is dropped.
			Annotation annotation = Assert.Single( annotations );
			Assert.Equal( "STAVERING", annotation.Type );
			// Alternatives come sorted by order, so "hun" (1) precedes "hûs" (2) although the XML
			// lists them the other way round. The label with comment true goes to Comments
			// instead.
			Assert.Equal( new[] { "hun", "hûs" }, annotation.Alternatives.Select( a => a.Value ) );
			Assert.Single( annotation.Comments );
			Assert.Equal( "03", annotation.Tokens.Single( ).Id );
			Assert.Equal( BradaRel.config.MarkingType.underline, annotation.MarkingType );
			Assert.Equal( 0.25, response.getAnnotationTypeScores( )["STAVERING"] );
			// Without a level-label assignment the level reads as "-".
			Assert.Equal( "-", response.getLanguageLevel( ) );
		}
	}
}
