/*
 * Answers the IMeetlatWebService calls from data held inside this object: fixed lists of kinds of
 * text and e-mail labels, a question list rebuilt on every GetQuestions call, and a dictionary of
 * scored documents. GetQuestions builds every question, attaches annotation categories and answer
 * options based on the KTConfigController configuration, and then keeps only the questions of the
 * requested kind of text. SendDocumentData scores an answered question list through
 * CalculateScore, builds a result text and a per-category breakdown through
 * createMeasuringPointResults, and stores the outcome under the document id, where GetDocumentData
 * finds it again. Every async method runs its body through Task.Run and awaits it with
 * ConfigureAwait(false), and savedDocuments is the only field this code changes after
 * construction.
 */
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.model.meetlat;
using BradaRel.webservice.meetlat.messages;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

namespace BradaRel.webservice.meetlat
{
    /// <summary>
    /// All state lives in instance fields, so two instances of this class each have their own saved
    /// documents and their own label and kind-of-text dictionaries; a document stored through one
    /// instance is not found by GetDocumentData on another. No method here locks or copies these
    /// fields, so the dictionaries the getters return are the same objects the class keeps.
    /// </summary>
    public class MeetlatWebserviceStub : IMeetlatWebService
    {
        // Stores all document data in a dictionary, with the meetlat data id as key
        // This means that there can be only one measuring of 1 document per user!
        private Dictionary<string, MeetlatDocumentData> savedDocuments = new Dictionary<string, MeetlatDocumentData>();

        #region Kinds of text
        // Stores the test kindsOfText in an ordered dictionary, with the key is the id and the value the description
        private OrderedDictionary kindsOfText = 
            new OrderedDictionary()
            {
                { "Tekst algemeen", "Tekst algemeen" },
                { "Brieven en e-mails", "Brieven en e-mails" },
                { "Interne brieven", "Interne brieven" },
                { "Interne e-mails", "Interne e-mails" },
                { "Brieven", "Brieven" },
                { "E-mails", "E-mails" },
                { "Voorstellen", "Voorstellen" },
                { "Tekst (algemeen)", "Tekst (algemeen)" }
            };

        // asynchronous method to return the kindsOfText through a task
        public async Task<OrderedDictionary> GetKindsOfText()
        {
            // The lambda returns the kindsOfText field itself, not a copy, so a caller that adds
            // or removes entries in the returned OrderedDictionary changes what every later caller
            // of this instance receives. OrderedDictionary keeps insertion order, so the kinds
            // come back in the order they are declared above, and because each key equals its
            // value the id and the description are the same string. "Tekst algemeen" and "Tekst
            // (algemeen)" are separate keys; GetQuestions compares ids exactly, so each selects a
            // different set of questions.
            return await Task.Run(() => kindsOfText).ConfigureAwait(false);
        }
        #endregion

        #region Labels
        // Stores the test labels in an ordered dictionary, with the key is the id and the value the name
        private OrderedDictionary labelsForEmails = 
            new OrderedDictionary()
            {
                {"lbl1", "Merk Alfa" },
                {"lbl2", "Merk Beta" },
                {"lbl3", "Merk Gamma" },
                {"lbl4", "Merk Delta" },
                {"lbl5", "Merk Epsilon"  }
            };

        // asynchronous method to return the labels through a task
        public async Task<OrderedDictionary> GetLabels(string kindsOfTextId)
        {
            // Only the exact string "E-mails" returns the label dictionary; string.Equals(string)
            // is ordinal and case-sensitive, so "e-mails", "Interne e-mails" or "Brieven en
            // e-mails" all get a new, empty OrderedDictionary built for that call. The non-empty
            // result is the shared labelsForEmails field, so changes a caller makes to it stay in
            // this instance. A null kindsOfTextId makes the Equals call throw a
            // NullReferenceException inside the task, which the await then rethrows to the caller.
            return await Task.Run(() =>
                kindsOfTextId.Equals("E-mails") ? labelsForEmails : new OrderedDictionary())
                .ConfigureAwait(false);
        }
        #endregion

        #region Questions
        // asynchronous method to return the questions through a task
        public async Task<List<MeetlatQuestion>> GetQuestions(string kindOfTextId, string labelId)
        {
            // The whole list is constructed anew on each call, so the categories and answer
            // options attached further down always go to fresh question objects and never
            // accumulate across calls; that is also why the PossibleAnswers.Add calls below only
            // meet keys added earlier in the same call. Entries use two constructor shapes: one
            // without an id, and one whose first argument is an id (qId01 to qId07). The
            // enrichment step below selects questions by exact strings that appear in this list,
            // such as "Brieven", "Tekst (algemeen)", the qId values and the text "3 woorden", so
            // editing those strings changes which branch a question takes.
            return await Task.Run(() =>
            {
                //Creating the questions
                List<MeetlatQuestion> questions =
                    new List<MeetlatQuestion>() {
                        new MeetlatQuestion(
                            "Structuur (algemeen)",
                            "Tekst algemeen",
                            "Kort",
                            "Alles staat maar 1 keer in de tekst. Informatie wordt dus niet herhaald.",
                            "Alles staat maar 1 keer in de tekst. Informatie wordt dus niet herhaald.",
                            "De schrijver vermijdt herhaling.",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (algemeen)",
                            "Tekst algemeen",
                            "Kort",
                            "De tekst bevat alleen informatie die op dit moment belangrijk of relevant is voor de lezer.",
                            "De tekst bevat alleen informatie die op dit moment belangrijk of relevant is voor de lezer.",
                            "De tekst is kort en kernachtig. ",
                            "Voor context en details verwijst de schrijver naar een bijlage of website.",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (algemeen)",
                            "Tekst algemeen",
                            "Kort",
                            "Alle bijlagen zijn op dit moment relevant.",
                            "Alle bijlagen zijn op dit moment relevant.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (algemeen)",
                            "Tekst algemeen",
                            "Overzichtelijk",
                            "Boven elke alinea staat een dikgedrukt tussenkopje (behalve boven de inleiding).",
                            "Boven elke alinea staat een dikgedrukt tussenkopje (behalve boven de inleiding).",
                            "",
                            "",
                            "",
                            "1",
                            "0",
                            "10",
                            "20",
                            "Nee",
                            "De lezer heeft de kern van de brief te pakken als hij de tussenkopjes scannend leest.",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Structuur (algemeen)",
                            "Tekst algemeen",
                            "Overzichtelijk",
                            "De tussenkopjes zijn dikgedrukt en bestaan uit maximaal 12 woorden. Aan het einde van de zin staat geen punt.",
                            "De tussenkopjes zijn dikgedrukt en bestaan uit maximaal 12 woorden. Aan het einde van de zin staat geen punt.",
                            "De tussenkopjes zijn dikgedrukt en bestaan uit maximaal 12 woorden.",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Structuur (algemeen)",
                            "Tekst algemeen",
                            "Overzichtelijk",
                            "In elk tussenkopje staat de belangrijkste boodschap van de alinea (kernboodschap).",
                            "In elk tussenkopje staat de belangrijkste boodschap van de alinea (kernboodschap).",
                            "Uit de tussenkoppen blijkt welke kernboodschap in welke alinea staat.",
                            "De schrijver gebruikt steeds dezelfde soort tussenkopjes (kernwoord, kernzin of vraagzin).",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "Hierdoor kan de lezer binnen 10 seconden zien wat de belangrijkste boodschappen van de brief of e-mail zijn.",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Structuur (algemeen)",
                            "Tekst algemeen",
                            "Overzichtelijk",
                            "De zinnen staan met elkaar in verband via signaalwoorden (hierdoor, dit betekent, namelijk).",
                            "De zinnen staan met elkaar in verband via signaalwoorden (hierdoor, dit betekent, namelijk).",
                            "",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Structuur (algemeen)",
                            "Tekst algemeen",
                            "Overzichtelijk",
                            "In de tekst staan opsommingen waar mogelijk.",
                            "In de tekst staan opsommingen waar mogelijk.",
                            "",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Ja",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Structuur (brieven en e-mails)",
                            "Brieven en e-mails",
                            "Kort",
                            "De inleiding bestaat uit maximaal 3 zinnen.",
                            "De inleiding bestaat uit maximaal 3 zinnen.",
                            "",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (brieven en e-mails)",
                            "Brieven en e-mails",
                            "Kort",
                            "Elke alinea bestaat uit maximaal 5 regels.",
                            "Elke alinea bestaat uit maximaal 5 regels.",
                            "Elke alinea bestaat uit maximaal 8 regels.",
                            "",
                            "",
                            "2",
                            "0",
                            "5",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (brieven en e-mails)",
                            "Brieven en e-mails",
                            "Kort",
                            "De tekst verwijst voor details, context of meer informatie naar een bijlage, website of contactpersoon.",
                            "De tekst verwijst voor details, context of meer informatie naar een bijlage, website of contactpersoon.",
                            "De tekst bevat maximaal 5 kernalinea's (naast de inleiding en de slotalinea).",
                            "",
                            "",
                            "2",
                            "0",
                            "5",
                            "10",
                            "Nee",
                            "Een kernalinea is … Dus alle alinea's behalve de inleiding en de slotalinea.",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (brieven en e-mails)",
                            "Brieven en e-mails",
                            "Overzichtelijk",
                            "In de inleiding staat de aanleiding van de brief of e-mail.",
                            "In de inleiding staat de aanleiding van de brief of e-mail.",
                            "",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "Bijvoorbeeld de vraag van de inwoner, het onderwerp of de situatie. De aanleiding is bijvoorbeeld het laatste contactmoment. Het onderwerp is vaak de situatie. Bij het doel van de brief maakt de schrijver duidelijk waar de brief over gaat.",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (brieven en e-mails)",
                            "Brieven en e-mails",
                            "Overzichtelijk",
                            "In de inleiding legt de schrijver uit waar de brief of e-mail over gaat.",
                            "In de inleiding legt de schrijver uit waar de brief of e-mail over gaat.",
                            "",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (brieven en e-mails)",
                            "Brieven en e-mails",
                            "Overzichtelijk",
                            "Nieuwe informatie staat pas in de kernalinea's (na de inleiding).",
                            "Nieuwe informatie staat pas in de kernalinea's (na de inleiding).",
                            "",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (brieven en e-mails)",
                            "Brieven en e-mails",
                            "Overzichtelijk",
                            "De belangrijkste kernboodschap staat in het 1e tussenkopje na de inleiding.",
                            "De belangrijkste kernboodschap staat in het 1e tussenkopje na de inleiding.",
                            "De alinea's staan op volgorde van belangrijkheid. ",
                            "De belangrijkste zin is steeds de 1e zin na het tussenkopje.",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Nee",
                            "De brief heeft de opbouw van een piramide: het belangrijkste staat steeds bovenaan. De eerste alinea is de belangrijkste alinea. Binnen elke alinea is de eerste zin de belangrijkste zin. De zinnen in de alinea's staan op volgorde van belangrijkheid. De belangrijkste zin is dus steeds de eerste zin na het kopje.",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (brieven en e-mails)",
                            "Brieven en e-mails",
                            "Overzichtelijk",
                            "De alinea onder elk tussenkopje onderbouwt de kernboodschap of legt deze uit.",
                            "De alinea onder elk tussenkopje onderbouwt de kernboodschap of legt deze uit.",
                            "",
                            "",
                            "",
                            "3",
                            "0",
                            "2",
                            "5",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (brieven en e-mails)",
                            "Brieven en e-mails",
                            "Overzichtelijk",
                            "Bij een lange brief of e-mail: de slotalinea begint met een korte terugblik of samenvatting.",
                            "Bij een lange brief of e-mail: de slotalinea begint met een korte terugblik of samenvatting.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Kort",
                            "Het voorstel bestaat uit maximaal 3 A4.",
                            "Het voorstel bestaat uit maximaal 3 A4.",
                            "In het voorstel staat alleen informatie over de beslispunten.",
                            "In het voorstel staat alleen informatie die op dit moment relevant is.",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Kort",
                            "Het onderwerp bestaat uit maximaal 5 woorden.",
                            "Het onderwerp bestaat uit maximaal 5 woorden.",
                            "Het onderwerp bestaat uit maximaal 3 woorden.",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Kort",
                            "De inleiding bestaat uit maximaal 10 regels.",
                            "De inleiding bestaat uit maximaal 10 regels.",
                            "",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Nee",
                            "Wie, wat, waar, wanneer, waarom? Eerder genomen beslissingen. Welk beleid raakvlakken.",
                            false,
                            ""
                        ),
                         new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Kort",
                            "De onderbouwing van elk argument bestaat uit maximaal 8 zinnen.",
                            "De onderbouwing van elk argument bestaat uit maximaal 8 zinnen.",
                            "",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Ja",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Kort",
                            "De onderbouwing van elke kanttekening bestaat uit maximaal 8 zinnen.",
                            "De onderbouwing van elke kanttekening bestaat uit maximaal 8 zinnen.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Ja",
                            "",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Overzichtelijk",
                            "Het voorstel voldoet aan de 30-secondenregel.",
                            "Het voorstel voldoet aan de 30-secondenregel.",
                            "",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "De lezer ziet binnen 30 seconden waar hij 'ja' of 'nee' op zegt en waarom. ",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Overzichtelijk",
                            "Alle tekst staat in de juiste rubriek.",
                            "Alle tekst staat in de juiste rubriek.",
                            "Argumenten en kanttekeningen staan alleen in de daarvoor bedoelde rubrieken.",
                            "Alle tekst staat in de juiste rubriek. Beslispunten staan dus nooit verstopt in de tekst. En in de inleiding staan geen argumenten.",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "De lezer ziet binnen 30 seconden waar hij 'ja' of 'nee' op zegt en waarom. ",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Overzichtelijk",
                            "In de inleiding staat de aanleiding. Dit is een antwoord op de vraag: waarom nu dit voorstel?",
                            "In de inleiding staat de aanleiding. Dit is een antwoord op de vraag: waarom nu dit voorstel?",
                            "In de inleiding staat de (beleidsmatige en praktische) context.",
                            "De inleiding beschrijft de situatie en verwijst naar eerder genomen besluiten.",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "Waarom nu dit voorstel?",
                            false,
                            ""
                        ),
                         new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Overzichtelijk",
                            "Alle te nemen beslissingen worden als beslispunt genoemd. In het voorstel staan geen 'verstopte' beslispunten.",
                            "Alle te nemen beslissingen worden als beslispunt genoemd. In het voorstel staan geen 'verstopte' beslispunten.",
                            "",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Overzichtelijk",
                            "Elk beslispunt heeft een apart nummer. ",
                            "Elk beslispunt heeft een apart nummer. ",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Overzichtelijk",
                            "Elk argument is via de nummering gekoppeld aan een beslispunt.",
                            "Elk argument is via de nummering gekoppeld aan een beslispunt.",
                            "",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Overzichtelijk",
                            "Elk argument begint met een schuingedrukte kernzin. ",
                            "Elk argument begint met een schuingedrukte kernzin. ",
                            "Het kernargument staat als hele zin in een cursief tussenkopje.",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Overzichtelijk",
                            "De kernzin van elk argument volgt (qua inhoud en formulering) logisch op 'beslispunt + want'.",
                            "De kernzin van elk argument volgt (qua inhoud en formulering) logisch op 'beslispunt + want'.",
                            "In de schuingedrukte kernzin staat een overtuigende reden om 'ja' te zeggen op het voorstel.",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Overzichtelijk",
                            "Elke kanttekening is via de nummering gekoppeld aan een beslispunt.",
                            "Elke kanttekening is via de nummering gekoppeld aan een beslispunt.",
                            "",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Overzichtelijk",
                            "Elke kanttekening begint met een schuingedrukte kernzin.",
                            "Elke kanttekening begint met een schuingedrukte kernzin.",
                            "",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Structuur (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Overzichtelijk",
                            "De kernzin van elke kanttekening volgt (qua inhoud en formulering) logisch op 'beslispunt + maar'.",
                            "De kernzin van elke kanttekening volgt (qua inhoud en formulering) logisch op 'beslispunt + maar'.",
                            "In de schuingedrukte kernzin van elke kanttekening staat expliciet wat het nadeel of risico is.",
                            "In de schuingedrukte kernzin van elke kanttekening staat waar de beslisser rekening mee moet houden na akkoord op het voorstel.",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        //Stijl
                        new MeetlatQuestion(
                            "Stijl (algemeen)",
                            "Tekst algemeen",
                            "Begrijpelijk",
                            "De woorden zijn begrijpelijk voor de lezer. Dus zonder moeilijke/formele woorden, juridische termen of jargon.",
                            "De woorden zijn begrijpelijk voor de lezer. Dus zonder moeilijke/formele woorden, juridische termen of jargon.",
                            "In de tekst staan zo min mogelijk moeilijke, formele en ouderwetse woorden en jargon.",
                            "De tekst is geschreven op taalniveau B1.",
                            "In de tekst staat alleen jargon dat de lezer begrijpt.",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                         new MeetlatQuestion(
                            "Stijl (algemeen)",
                            "Tekst algemeen",
                            "Begrijpelijk",
                            "De zinnen bestaan (meestal) uit maximaal 12 woorden.",
                            "De zinnen bestaan (meestal) uit maximaal 12 woorden.",
                            "In elke zin staat steeds maar 1 boodschap. In de tekst staan dus geen bijzinnen, aanloopzinnen of veel komma's.",
                            "De zinnen zijn kort en leesbaar.",
                            "De zinnen bestaan (meestal) uit maximaal 15 woorden.",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "In plaats van 'wij zijn gesloten na 17.00' staat er bijvoorbeeld 'wij zijn geopend tot 17.00'.",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Stijl (algemeen)",
                            "Tekst algemeen",
                            "Begrijpelijk",
                            "De schrijver vermijdt afkortingen.",
                            "De schrijver vermijdt afkortingen.",
                            "In de tekst staan geen onnodige afkortingen.",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Stijl (algemeen)",
                            "Tekst algemeen",
                            "Begrijpelijk",
                            "De schrijver schrijft zinsdelen altijd voluit en nooit als afkorting (m.b.t., i.v.m.).",
                            "De schrijver schrijft zinsdelen altijd voluit en nooit als afkorting (m.b.t., i.v.m.).",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Stijl (algemeen)",
                            "Tekst algemeen",
                            "Begrijpelijk",
                            "De schrijver schrijft afkortingen van namen steeds de eerste keer voluit: 'Wet openbaar bestuur (Wob)'.",
                            "De schrijver schrijft afkortingen van namen steeds de eerste keer voluit: 'Wet openbaar bestuur (Wob)'.",
                            "",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                          new MeetlatQuestion(
                            "Stijl (algemeen)",
                            "Tekst algemeen",
                            "Begrijpelijk",
                            "Voor hetzelfde begrip gebruikt de schrijver steeds hetzelfde woord.",
                            "Voor hetzelfde begrip gebruikt de schrijver steeds hetzelfde woord.",
                            "",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                          new MeetlatQuestion(
                            "Stijl (algemeen)",
                            "Tekst algemeen",
                            "Concreet",
                            "De tekst is concreet (data, namen, bedragen) in plaats van vaag of abstract (bovenstaande, eventueel, zo snel mogelijk).",
                            "De tekst is concreet (data, namen, bedragen) in plaats van vaag of abstract (bovenstaande, eventueel, zo snel mogelijk).",
                            "De zinnen zijn concreet: uit de zinnen blijkt duidelijk wie wat doet.",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Stijl (algemeen)",
                            "Tekst algemeen",
                            "Concreet",
                            "De zinnen zijn actief geformuleerd.",
                            "De zinnen zijn actief geformuleerd.",
                            "In de tekst staan zo min mogelijk hulpwerkwoorden (kunnen, worden, zullen, zijn) of lijdende vormen.",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Stijl (algemeen)",
                            "Tekst algemeen",
                            "Concreet",
                            "In de tekst staan zo min mogelijk hulpwerkwoorden (kunnen, worden, zullen, zijn) of lijdende vormen.",
                            "In de tekst staan zo min mogelijk hulpwerkwoorden (kunnen, worden, zullen, zijn) of lijdende vormen.",
                            "In de tekst staan zo min mogelijk hulpwerkwoorden (kunnen, worden, zullen, zijn) of lijdende vormen.",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                         new MeetlatQuestion(
                            "Stijl (algemeen)",
                            "Tekst algemeen",
                            "Concreet",
                            "De verwijzing naar bijlagen is concreet: 'bijlage 1' in plaats van 'bijgaand document'. ",
                            "De verwijzing naar bijlagen is concreet: 'bijlage 1' in plaats van 'bijgaand document'. ",
                            "",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Ja",
                            "",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Stijl (algemeen)",
                            "Tekst algemeen",
                            "Concreet",
                            "De beschrijving van de bijlagen in de tekst is identiek aan de naam van de bijlagen.",
                            "De beschrijving van de bijlagen in de tekst is identiek aan de naam van de bijlagen.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                         new MeetlatQuestion(
                            "Stijl (algemeen)",
                            "Tekst algemeen",
                            "Eigentijds ",
                            "De tekst is eigentijds.",
                            "De tekst is eigentijds.",
                            "De woorden zijn eigentijds in plaats van ouderwets.",
                            "De schrijver vermijdt clichés (naar aanleiding van, hopende u hiermee, in afwachting van uw reactie).",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Stijl (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Concreet",
                            "Elk beslispunt geeft concreet aan waar de beslisser 'ja' of 'nee' op zegt.",
                            "Elk beslispunt geeft concreet aan waar de beslisser 'ja' of 'nee' op zegt.",
                            "",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Stijl (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Concreet",
                            "Het beoogd effect is SMART omschreven (specifiek, meetbaar, acceptabel, realistisch, tijdgebonden).",
                            "Het beoogd effect is SMART omschreven (specifiek, meetbaar, acceptabel, realistisch, tijdgebonden).",
                            "Het beoogd effect is concreet beschreven, zo mogelijk in meetbare termen.",
                            "Het beoogd effect beschrijft het doel van het voorstel.",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Stijl (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Concreet",
                            "Bij kanttekeningen staat expliciet wat het nadeel of risico is.",
                            "Bij kanttekeningen staat expliciet wat het nadeel of risico is.",
                            "",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Stijl (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Concreet",
                            "De opbouw en dekking van de voorgestelde bedragen zijn duidelijk.",
                            "Bij financiën staat de dekking van de voorgestelde bedragen. Of de financiële gevolgen van de beslispunten.",
                            "De financiële gevolgen van de beslispunten zijn helder toegelicht op hoofdlijnen. Details staan in de bijlagen.",
                            "De opbouw en dekking van de voorgestelde bedragen zijn duidelijk.",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Ja",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Stijl (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Concreet",
                            "Het is duidelijk wie wat doet en wanneer.",
                            "Het is duidelijk wie wat doet en wanneer.",
                            "Het is duidelijk wat de vervolgstappen zijn na akkoord op het voorstel.",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Stijl (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Concreet",
                            "Het is duidelijk naar welke externe partijen gecommuniceerd moet worden en wie dit wanneer oppakt.",
                            "Het is duidelijk naar welke externe partijen gecommuniceerd moet worden en wie dit wanneer oppakt.",
                            "Het is duidelijk wie wanneer voor welke communicatie zorgt.",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Stijl (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Concreet",
                            "Het is duidelijk wat de personele gevolgen zijn na akkoord op het voorstel.",
                            "Het is duidelijk wat de personele gevolgen zijn na akkoord op het voorstel.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Stijl (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Begrijpelijk",
                            "Het voorstel is zelfstandig leesbaar. ",
                            "Het voorstel is zelfstandig leesbaar. ",
                            "",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "De beslisser heeft geen bijlagen of andere documenten nodig om het te begrijpen of de beslispunten af te wegen.",
                            false,
                            ""
                        ),
                         new MeetlatQuestion(
                            "Stijl (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Begrijpelijk",
                            "In de beslispunten staat alleen de beslissing zelf. Zonder context, details of argumenten.",
                            "In de beslispunten staat alleen de beslissing zelf. Zonder context, details of argumenten.",
                            "",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Stijl (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Begrijpelijk",
                            "De tekst voor de openbare besluitenlijst is begrijpelijk voor de leek. ",
                            "De tekst voor de openbare besluitenlijst is begrijpelijk voor de leek. ",
                            "",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Stijl (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Begrijpelijk",
                            "De tekst voor de openbare besluitenlijst is zelfstandig leesbaar.",
                            "De tekst voor de openbare besluitenlijst is zelfstandig leesbaar.",
                            "",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Ja",
                            "",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Stijl (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Begrijpelijk",
                            "In de onderbouwing van de kanttekeningen staat een uitleg, een waardeoordeel en een neutralisering/ontkrachting.",
                            "In de onderbouwing van de kanttekeningen staat een uitleg, een waardeoordeel en een neutralisering/ontkrachting.",
                            "Onder de cursieve kernzin van elke kanttekening staat een heldere uitleg van het nadeel of risico.",
                            "De kanttekeningen worden ontkracht of geneutraliseerd.",
                            "Het is duidelijk wat het risico/nadeel is en hoe we hiermee omgaan.",
                            "3",
                            "0",
                            "",
                            "5",
                            "Ja",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Stijl (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Begrijpelijk",
                            "Het is duidelijk of de kosten eenmalig of structureel zijn.",
                            "Het is duidelijk of de kosten eenmalig of structureel zijn.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        //Tone of voice
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Tone of voice",
                            "Zinnen zijn positief geformuleerd.",
                            "Zinnen zijn positief geformuleerd.",
                            "",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Ja",
                            "Bijvoorbeeld: 'wij zijn open tot' in plaats van 'wij zijn gesloten vanaf'.",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Tone of voice",
                            "De schrijver vermijdt dwangwoorden (moeten, dienen) en machtswoorden.",
                            "De schrijver vermijdt dwangwoorden (moeten, dienen) en machtswoorden.",
                            "",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Ja",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Tone of voice",
                            "De tekst komt vriendelijk en gelijkwaardig over.",
                            "De tekst komt vriendelijk en gelijkwaardig over.",
                            "De toon van de tekst past bij de (relatie met) de lezer.",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Tone of voice",
                            "In de tekst staan gevoelswoorden (graag, helaas, begrijpen).",
                            "In de tekst staan gevoelswoorden (graag, helaas, begrijpen).",
                            "De schrijver laat merken dat hij de lezer begrijpt.",
                            "De schrijver toont gevoel en betrokkenheid als dat past.",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                          new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Persoonlijk",
                            "De schrijver spreekt de lezer aan met 'u'. ",
                            "De schrijver spreekt de lezer aan met 'u'. ",
                            "De schrijver spreekt de lezer aan met 'je'. ",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Persoonlijk",
                            "In de tekst staan namen languit: met voor- en achternaam.",
                            "In de tekst staan namen languit: met voor- en achternaam.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Lezersgericht",
                            "De tekst staat waar mogelijk in de u-vorm en anders in de ik- of wij-vorm.",
                            "De tekst staat waar mogelijk in de u-vorm en anders in de ik- of wij-vorm.",
                            "De tekst staat waar mogelijk in de u-vorm en anders in de wij-vorm.",
                            "De schrijver gebruikt de u-, ik- en wij-vorm logisch. Hij schrijft nooit in de derde persoon.",
                            "De schrijver gebruikt de u- en de wij-vorm logisch. Hij schrijft nooit in de derde persoon.",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "De zinnen staan in de u-vorm (waar mogelijk), ik-vorm (bij een actie van de ondertekenaar) of wij-vorm (bij een actie van onze organisatie). ",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Lezersgericht",
                            "In de tekst staan expliciet alle acties en verwachtingen.",
                            "In de tekst staan expliciet alle acties en verwachtingen.",
                            "Het is voor de lezer duidelijk wie wat doet en wanneer.",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Lezersgericht",
                            "De lezer kan de tekst maar op 1 manier uitleggen.",
                            "De lezer kan de tekst maar op 1 manier uitleggen.",
                            "Alle tekst is eenduidig.",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Lezersgericht",
                            "De tekst vertaalt concreet wat de situatie of de regels voor de lezer betekenen.",
                            "De tekst vertaalt concreet wat de situatie of de regels voor de lezer betekenen.",
                            "De tekst verwijst niet alleen naar wetten en regels, maar legt ook uit wat deze voor de lezer betekenen.",
                            "De tekst legt wetten en moeilijke begrippen duidelijk uit.",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Ja",
                            "Vermijd het woord 'er'.",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Lezersgericht",
                            "De tekst onder elk tussenkopje geeft een uitleg of onderbouwing van het tussenkopje.",
                            "De tekst onder elk tussenkopje geeft een uitleg of onderbouwing van het tussenkopje.",
                            "",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Servicegericht",
                            "De schrijver schrijft vanuit mogelijkheden.",
                            "De schrijver schrijft vanuit mogelijkheden.",
                            "",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Ja",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Servicegericht",
                            "De schrijver stelt zich op als adviseur. Hij benoemt voor- en nadelen, maar laat de keuze aan de lezer.",
                            "De schrijver stelt zich op als adviseur. Hij benoemt voor- en nadelen, maar laat de keuze aan de lezer.",
                            "",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Ja",
                            "Hij noemt voor- en nadelen. Hij geeft tips en alternatieven. Hij vermijd termen zoals 'moeten' en 'dienen', want hij laat de keuze en verantwoordelijkheid bij de lezer.",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Servicegericht",
                            "De lezer krijgt een antwoord op al zijn vragen.",
                            "De lezer krijgt een antwoord op al zijn vragen.",
                            "",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Servicegericht",
                            "De schrijver denkt mee, geeft tips en helpt zoeken naar alternatieven en oplossingen.",
                            "De schrijver denkt mee, geeft tips en helpt zoeken naar alternatieven en oplossingen.",
                            "De schrijver heeft een proactieve houding en denkt met de lezer mee.",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (algemeen)",
                            "Tekst algemeen",
                            "Servicegericht",
                            "De lezer staat centraal in plaats van de regels.",
                            "De lezer staat centraal in plaats van de regels.",
                            "De lezer staat centraal. Hij krijgt alle informatie die hij nodig heeft.",
                            "In de tekst staat alleen informatie die nodig, handig en relevant is voor de lezer.",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Ja",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Benadering (brieven en e-mails)",
                            "Brieven en e-mails",
                            "Persoonlijk",
                            "De aanhef past bij de situatie en de relatie met de lezer. ",
                            "De aanhef is: 'Beste meneer Achternaam'.",
                            "De aanhef is: 'Geachte heer Achternaam'.",
                            "De aanhef is: 'Beste Voornaam'.",
                            "De aanhef past bij de situatie en de relatie met de lezer. ",
                            "3",
                            "0",
                            "",
                            "5",
                            "Ja",
                            "Kies in principe 'Beste meneer Achternaam'. Kies 'Geachte heer Achternaam' bij formele brieven. Kies 'Beste Voornaam' nadat de klant je heeft aangesproken met je-vorm.",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (brieven en e-mails)",
                            "Interne brieven",
                            "Persoonlijk",
                            "De aanhef is: 'Beste meneer Achternaam'.",
                            "De aanhef is: 'Beste meneer Achternaam'.",
                            "De aanhef is: 'Geachte heer Achternaam'.",
                            "De aanhef is: 'Beste Voornaam'.",
                            "De aanhef past bij de situatie en de relatie met de lezer. ",
                            "3",
                            "0",
                            "",
                            "5",
                            "Ja",
                            "Kies in principe 'Beste meneer Achternaam'. Kies 'Geachte heer Achternaam' bij formele brieven. Kies 'Beste Voornaam' nadat de klant je heeft aangesproken met je-vorm.",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Benadering (brieven en e-mails)",
                            "Brieven en e-mails",
                            "Persoonlijk",
                            "De eindgroet is 'Met vriendelijke groet'.",
                            "De eindgroet is 'Met vriendelijke groet'.",
                            "De eindgroet is ‘Met hartelijke groet’ of ‘Met vriendelijke groet’.",
                            "De eindgroet is 'Hoogachtend'.",
                            "De eindgroet past bij de toon van de brief of e-mail.",
                            "4",
                            "0",
                            "",
                            "2",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Benadering (brieven en e-mails)",
                            "Interne e-mails",
                            "Persoonlijk",
                            "De aanhef is: 'Beste Voornaam'.",
                            "De aanhef is: 'Beste Voornaam'.",
                            "De aanhef is: 'Geachte heer Achternaam'.",
                            "De aanhef is: 'Beste Voornaam'.",
                            "De aanhef past bij de situatie en de relatie met de lezer. ",
                            "3",
                            "0",
                            "",
                            "5",
                            "Ja",
                            "Kies in principe 'Beste meneer Achternaam'. Kies 'Geachte heer Achternaam' bij formele brieven. Kies 'Beste Voornaam' nadat de klant je heeft aangesproken met je-vorm.",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (brieven en e-mails)",
                            "Brieven en e-mails",
                            "Persoonlijk",
                            "De ondertekening is 'Voornaam Achternaam' en daaronder 'Functie Afdeling'.",
                            "De ondertekening is 'Voornaam Achternaam' en daaronder 'Functie Afdeling'.",
                            "De ondertekening is 'Voorletters Achternaam' en daaronder 'Functie Afdeling'.",
                            "De ondertekening is 'Voorletters (Voornaam) Achternaam' en daaronder 'Functie Afdeling'.",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Benadering (brieven en e-mails)",
                            "Brieven en e-mails",
                            "Servicegericht",
                            "In de slotalinea staan de contactgegevens van de ondertekenaar.",
                            "In de slotalinea staan de contactgegevens van de ondertekenaar.",
                            "In de slotalinea staat een contactpersoon, een telefoonnummer en een e-mailadres.",
                            "In de slotalinea staat met welke persoon/afdeling de lezer contact kan opnemen.",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Tone of voice",
                            "Het voorstel houdt rekening met bestuurlijk sensitieve aspecten.",
                            "Het voorstel houdt rekening met bestuurlijk sensitieve aspecten.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Lezersgericht",
                            "De beslispunten staan in een logische volgorde: eerst de inhoud, daarna de financiën/procedure.",
                            "De beslispunten staan in een logische volgorde: eerst de inhoud, daarna de financiën/procedure.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Benadering (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Lezersgericht",
                            "De argumenten hebben de opbouw van een piramide (want-want-want in plaats van dus-dus-dus).",
                            "De argumenten hebben de opbouw van een piramide (want-want-want in plaats van dus-dus-dus).",
                            "De argumenten zijn logisch opgebouwd (volgens de argumentatietheorie van Toulmin).",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Kwaliteit (algemeen)",
                            "Tekst algemeen",
                            "Foutloos",
                            "De tekst is 100% foutloos. Er staan dus geen typ-, taal-, spel- en interpunctiefouten in.",
                            "De tekst is 100% foutloos. Er staan dus geen typ-, taal-, spel- en interpunctiefouten in.",
                            "",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Kwaliteit (algemeen)",
                            "Tekst algemeen",
                            "Foutloos",
                            "De lay-out is netjes.",
                            "De lay-out is netjes.",
                            "De tekst staat in 1 lettertype en -grootte. In de tekst staan geen dubbele spaties, onnodige witregels en -behalve de tussenkopjes- opgemaakte tekst.",
                            "De lay-out ondersteunt de inhoud. En leidt dus niet af van de inhoud.",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Kwaliteit (algemeen)",
                            "Tekst algemeen",
                            "Strategisch",
                            "Mijn keuze voor dit communicatiemiddel is de beste manier om deze boodschap te brengen.",
                            "Mijn keuze voor dit communicatiemiddel is de beste manier om deze boodschap te brengen.",
                            "",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Ja",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Kwaliteit (algemeen)",
                            "Tekst algemeen",
                            "Consistent",
                            "De schrijver gebruikt het juiste sjabloon.",
                            "De schrijver gebruikt het juiste sjabloon.",
                            "De tekst staat in het juiste format.",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Ja",
                            "Alleen als de klant met sjablonen/formats werkt.",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Kwaliteit (algemeen)",
                            "Tekst algemeen",
                            "Consistent",
                            "Het sjabloon is volledig ingevuld.",
                            "Het sjabloon is volledig ingevuld.",
                            "Het format is volledig ingevuld.",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Ja",
                            "Alleen als de klant met sjablonen/formats werkt.",
                            false,
                            ""
                        ),
                         new MeetlatQuestion(
                            "Kwaliteit (algemeen)",
                            "Tekst algemeen",
                            "Consistent",
                            "Binnen een alinea staan geen witregels.",
                            "Binnen een alinea staan geen witregels.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Kwaliteit (algemeen)",
                            "Tekst algemeen",
                            "Consistent",
                            "De notatie van de details (opsommingen, bedragen, cijfers, telefoonnummers) kloppen met onze schrijfafspraken.",
                            "De notatie van de details (opsommingen, bedragen, cijfers, telefoonnummers) kloppen met onze schrijfafspraken.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Kwaliteit (algemeen)",
                            "Tekst algemeen",
                            "Consistent",
                            "De bijlagen zijn genummerd.",
                            "De bijlagen zijn genummerd.",
                            "",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Ja",
                            "",
                            false,
                            ""
                         ),

                         //questions for single measuring questions regarding a broken criterium
                         new MeetlatQuestion(
                            "qId01",
                           "Stijl (algemeen)",
                            "Brieven",
                            "Concreet",
                            "In de tekst staan zo min mogelijk hulpwerkwoorden (kunnen, worden, zullen, zijn) of lijdende vormen.",
                            "In de tekst staan zo min mogelijk hulpwerkwoorden (kunnen, worden, zullen, zijn) of lijdende vormen.",
                            "In de tekst staan zo min mogelijk hulpwerkwoorden (kunnen, worden, zullen, zijn) of lijdende vormen.",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            true,
                             "U krijgt 8 van de 10 punten voor dit onderdeel"
                        ),
                        new MeetlatQuestion(
                            "qId02",
                            "Kwaliteit (brieven en e-mails)",
                            "Brieven",
                            "Strategisch",
                            "Het onderwerp bestaat uit maximaal 3 woorden.",
                            "Het onderwerp bestaat uit maximaal 3 woorden.",
                            "Het onderwerp bestaat uit maximaal 5 woorden.",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "qId03",
                            "Kwaliteit (brieven en e-mails)",
                            "Brieven",
                            "Strategisch",
                            "Het onderwerp verklapt nog niet de kernboodschap.",
                            "Het onderwerp verklapt nog niet de kernboodschap.",
                            "",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Kwaliteit (brieven en e-mails)",
                             "E-mails",
                            "Strategisch",
                            "Het onderwerp bestaat uit 1 korte zin.",
                            "Het onderwerp bestaat uit 1 korte zin.",
                            "",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Kwaliteit (brieven en e-mails)",
                            "E-mails",
                            "Strategisch",
                            "Het onderwerp maakt de lezer nieuwsgierig.",
                            "Het onderwerp maakt de lezer nieuwsgierig.",
                            "",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Kwaliteit (brieven en e-mails)",
                            "E-mails",
                            "Strategisch",
                            "Het onderwerp bevat handige zoektermen.",
                            "Het onderwerp bevat handige zoektermen.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Kwaliteit (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Strategisch",
                            "Het voorstel sluit integraal aan bij actuele beleids- en visiedocumenten.",
                            "Het voorstel sluit integraal aan bij actuele beleids- en visiedocumenten.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Kwaliteit (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Strategisch",
                            "Het onderwerp is neutraal. De beslispunten of aanleiding zijn er niet uit af te leiden.",
                            "Het onderwerp is neutraal. De beslispunten of aanleiding zijn er niet uit af te leiden.",
                            "Het onderwerp verklapt nog niet wat de beslispunten en/of argumenten zijn.",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Kwaliteit (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Strategisch",
                            "Het onderwerp bevat handige zoektermen.",
                            "Het onderwerp bevat handige zoektermen.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Kwaliteit (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Strategisch",
                            "Het beoogd effect gaat over de langere termijn: wat bereiken we met het voorstel?",
                            "Het beoogd effect gaat over de langere termijn: wat bereiken we met het voorstel?",
                            "",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Kwaliteit (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Strategisch",
                            "De opsteller geeft minstens 1 argument bij elk beslispunt.",
                            "De opsteller geeft minstens 1 argument bij elk beslispunt.",
                            "",
                            "",
                            "",
                            "1",
                            "0",
                            "",
                            "20",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Kwaliteit (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Strategisch",
                            "De argumenten zijn overtuigend.",
                            "De argumenten zijn overtuigend.",
                            "",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                         new MeetlatQuestion(
                            "Kwaliteit (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Strategisch",
                            "Onder het kernargument staat een heldere onderbouwing, uitleg of toelichting.",
                            "Onder het kernargument staat een heldere onderbouwing, uitleg of toelichting.",
                            "De onderbouwing geeft bewijs voor het schuingedrukte kernargument.",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                        new MeetlatQuestion(
                            "Kwaliteit (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Strategisch",
                            "Via de argumenten bewijst de opsteller dat het advies integraal is afgewogen.",
                            "Via de argumenten bewijst de opsteller dat het advies integraal is afgewogen.",
                            "De opsteller gebruikt verschillende soorten argumenten. Bijvoorbeeld: beleids-, juridische en financiële argumenten.",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "5",
                            "Nee",
                            "",
                            false,
                            ""
                         ),
                         new MeetlatQuestion(
                            "Kwaliteit (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Strategisch",
                            "De kanttekeningen gaan over het advies, maar pleiten niet tegen het advies.",
                            "De kanttekeningen gaan over het advies, maar pleiten niet tegen het advies.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Kwaliteit (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Strategisch",
                            "De adviesnota is intern en extern afgestemd met alle relevante partijen.",
                            "De adviesnota is intern en extern afgestemd met alle relevante partijen.",
                            "Bij participatie staat met wie de opsteller (intern/extern) over het voorstel heeft overlegd.",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "Kwaliteit (college- en raadsvoorstellen, GS- en PS-nota's)",
                            "Voorstellen",
                            "Consistent",
                            "Elk beslispunt is geformuleerd met 'te' + werkwoord.",
                            "Elk beslispunt is geformuleerd met 'te' + werkwoord.",
                            "",
                            "",
                            "",
                            "4",
                            "0",
                            "",
                            "2",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "qId04",
                            "Stijl (algemeen)",
                            "Tekst (algemeen)",
                            "Concreet",
                            "De tekst heeft tussenkoppen.",
                            "De tekst heeft tussenkoppen.",
                            "De tekst heeft tussenkoppen.",
                            "",
                            "",
                            "2",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            true,
                            ""
                        ),
                        new MeetlatQuestion(
                            "qId05",
                            "Stijl (algemeen)",
                            "Tekst (algemeen)",
                            "Strategisch",
                            "De kernboodschap staat in de tussenkoppen.",
                            "De kernboodschap staat in de tussenkoppen.",
                            "De kernboodschap staat in de tussenkoppen.",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "10",
                            "Nee",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "qId06",
                            "Stijl (algemeen)",
                            "Tekst (algemeen)",
                            "Strategisch",
                            "De tekst onder de kopjes verwijst naar het kopje.",
                            "De tekst onder de kopjes verwijst naar het kopje.",
                            "",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "10",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                        new MeetlatQuestion(
                            "qId07",
                            "Stijl (algemeen)",
                            "Tekst (algemeen)",
                            "Strategisch",
                            "De tekst bevat voldoende gevoelswoorden.",
                            "De tekst bevat voldoende gevoelswoorden.",
                            "",
                            "",
                            "",
                            "3",
                            "0",
                            "",
                            "10",
                            "Ja",
                            "",
                            false,
                            ""
                        ),
                    };


                // get the current configuration
                var config = KTConfigController.GetConfiguration();
                // When GetConfiguration returns null the whole enrichment block is skipped: no
                // KTCategories or PossibleAnswers are assigned by this method, and the questions
                // still go through the kind-of-text filter below and are returned with whatever
                // their constructors gave them. Each call fetches the configuration again, so a
                // changed configuration takes effect on the next GetQuestions call.
                if (config != null)
                {
                    //create a random generator
                    var rand = new Random();
                    var categories = config.AnnotationTypeCategories;
                    //get al types
                    var annotationTypes = config.GetAnnotationTypeStrings();
                    //for every question, determine through which KT category they should be regarded
                    questions.ForEach(q =>
                    {
                        // The comparison is exact, so only questions whose KindOfText is precisely
                        // "Brieven" enter this branch; "Brieven en e-mails" and "Interne brieven"
                        // do not match and fall through to the else part. Inside the branch a
                        // question ends up in exactly one of three cases: text-analysis only with
                        // PASSIVE_SENTENCE, a measuring point mentioning "3 woorden", or the
                        // two-category default.
                        if (q.KindOfText.Equals("Brieven"))
                        {
                            // Both conditions must hold. A question with UseKTOnly set, when the
                            // configured annotation types do not include "PASSIVE_SENTENCE", falls
                            // into the else part and receives Ja/Nee answer options like an
                            // ordinary question, yet its UseKTOnly flag stays true, so
                            // CalculateScore still gives it the fixed 8 points.
                            // List<string>.Contains uses ordinal string equality, so the type name
                            // must match in case as well.
                            if (q.UseKTOnly && annotationTypes.Contains("PASSIVE_SENTENCE"))
                            {
                                // The category list is replaced by a new list holding only this
                                // type, and no PossibleAnswers are added in this case, so the
                                // question leaves this method without any answer options assigned
                                // here. Its score then comes entirely from the UseKTOnly path in
                                // CalculateScore, which adds 8 to the total score and the
                                // question's weight to the total weight.
                                q.KTCategories = new List<string>() { "PASSIVE_SENTENCE" };
                            }
                            else
                            {
                                // String.Contains is ordinal and case-sensitive, so the measuring
                                // point must contain exactly "3 woorden" (for example "maximaal 3
                                // woorden"); "3 Woorden" or "drie woorden" would take the
                                // two-category default instead. This test is only reached for
                                // "Brieven" questions that did not take the PASSIVE_SENTENCE path
                                // above.
                                if (q.MeasuringPoint.Contains("3 woorden"))
                                {
                                    // An empty list rather than null is assigned, so the question
                                    // carries no annotation types while code that iterates
                                    // KTCategories still gets a valid, empty collection.
                                    q.KTCategories = new List<string>();
                                    // Five answer options are added under keys 1 to 5. Only "Ja"
                                    // earns points in CalculateScore; every other option here
                                    // except a null value still adds the question's weight to the
                                    // total, so picking any of them lowers the ratio. For example,
                                    // a weight of 5 answered "Ja" adds 5 of 5, while the same
                                    // weight answered "Misschien" adds 0 of 5.
                                    q.PossibleAnswers.Add(1, new PossibleMeetlatAnswer("Ja", "Ja", false, false));
                                    q.PossibleAnswers.Add(2, new PossibleMeetlatAnswer("Nee", "Nee", false, false));
                                    // CalculateScore has no case for "Misschien", so, unlike
                                    // "Soms", it is not scored as a half answer: it counts as zero
                                    // points with the full weight in the denominator, and the
                                    // breakdown shows "0 punten van de" the weight.
                                    q.PossibleAnswers.Add(3, new PossibleMeetlatAnswer("Misschien", "Misschien", false, false));
                                    // "Gedeeltelijk" is likewise not recognised by CalculateScore
                                    // or createMeasuringPointResults, so a partial answer scores
                                    // zero rather than half the weight.
                                    q.PossibleAnswers.Add(4, new PossibleMeetlatAnswer("Gedeeltelijk", "Gedeeltelijk", false, false));
                                    // "Weet niet" is not treated like "Nvt": CalculateScore still
                                    // adds the question's weight to the total weight, so this
                                    // answer counts as zero points rather than being left out of
                                    // the score.
                                    q.PossibleAnswers.Add(5, new PossibleMeetlatAnswer("Weet niet", "Weet niet", false, false));
                                }
                                else
                                {
                                    // Reached by every "Brieven" question that is neither
                                    // text-analysis only with PASSIVE_SENTENCE available nor a "3
                                    // woorden" measuring point, which includes a UseKTOnly
                                    // question when the configuration lacks PASSIVE_SENTENCE. The
                                    // two category names are assigned whether or not the
                                    // configured annotation types list them, unlike the
                                    // PASSIVE_SENTENCE case above, which checks the configuration
                                    // first.
                                    q.KTCategories = new List<string>() { "DUUR_WOORD", "VAKTERM" };
                                    // Two options only, so this question is scored all or nothing:
                                    // "Ja" adds the full weight to the score, "Nee" adds the
                                    // weight to the total with no points.
                                    q.PossibleAnswers.Add(1, new PossibleMeetlatAnswer("Ja", "Ja", false, false));
                                    q.PossibleAnswers.Add(2, new PossibleMeetlatAnswer("Nee", "Nee", false, false));
                                }
                            }
                        }
                        else
                        {
                            // The parentheses matter: only the exact kind "Tekst (algemeen)"
                            // enters here, while "Tekst algemeen" goes to the final else part with
                            // random categories. The four id checks below are separate if
                            // statements, not else-if, and each matches one id; a question of this
                            // kind with any other id would receive neither categories nor answer
                            // options from this method.
                            if (q.KindOfText.Equals("Tekst (algemeen)")) 
                            {
                                // Ids are compared exactly and case-sensitively, so these checks
                                // depend on the qId strings passed to the constructors in the list
                                // above.
                                if (q.Id.Equals("qId04"))
                                {
                                    // qId04 gets a single annotation category and no
                                    // PossibleAnswers from this method. If its UseKTOnly flag is
                                    // set, CalculateScore scores it with the fixed 8 points
                                    // without reading its answer; otherwise its score depends on
                                    // whatever Answer.Value it carries when scored.
                                    q.KTCategories = new List<string>() { "TITLE" };
                                }
                                // qId05 receives answer options but no KTCategories assignment, so
                                // it keeps whatever categories its constructor set.
                                if (q.Id.Equals("qId05"))
                                {
                                    // Ja, Nee and Soms under keys 1 to 3. "Soms" is the only
                                    // option created in this method that CalculateScore scores at
                                    // half weight.
                                    q.PossibleAnswers.Add(1, new PossibleMeetlatAnswer("Ja", "Ja", false, false));
                                    q.PossibleAnswers.Add(2, new PossibleMeetlatAnswer("Nee", "Nee", false, false));
                                    // With a weight of 10, "Soms" adds 5 to the score and 10 to
                                    // the total weight, and the breakdown shows "5 punten van de
                                    // 10".
                                    q.PossibleAnswers.Add(3, new PossibleMeetlatAnswer("Soms", "Soms", false, false));
                                }
                                // qId06 gets both answer options and a single annotation category;
                                // the order of the two assignments does not matter because they
                                // touch different properties.
                                if (q.Id.Equals("qId06"))
                                {
                                    q.PossibleAnswers.Add(1, new PossibleMeetlatAnswer("Ja", "Ja", false, false));
                                    q.PossibleAnswers.Add(2, new PossibleMeetlatAnswer("Nee", "Nee", false, false));
                                    // A new list is assigned, replacing any categories the
                                    // constructor set, so REFERRAL_WORD is this question's only
                                    // annotation type.
                                    q.KTCategories = new List<string>() { "REFERRAL_WORD" };
                                }
                                // qId07 follows the same pattern as qId06 with a different
                                // annotation type.
                                if (q.Id.Equals("qId07"))
                                {
                                    q.PossibleAnswers.Add(1, new PossibleMeetlatAnswer("Ja", "Ja", false, false));
                                    q.PossibleAnswers.Add(2, new PossibleMeetlatAnswer("Nee", "Nee", false, false));
                                    // As above, the assignment replaces the whole category list,
                                    // leaving FEELING_WORD as the only type.
                                    q.KTCategories = new List<string>() { "FEELING_WORD" };
                                }
                            }
                            else
                            {
                                // Random.Next(n) returns a value from 0 to n - 1, so GetRange(0,
                                // ...) takes a prefix of the configured types that is never the
                                // whole list and may be empty. With 5 types, Next(5) yields 0 to
                                // 4, so a question gets the first 0, 1, 2, 3 or 4 types. With 0
                                // types, Next(0) returns 0 and the range is empty. GetRange builds
                                // a new list for each question, and because the length is drawn
                                // per question and per call, the same question can get different
                                // categories on each GetQuestions call. All question kinds other
                                // than "Brieven" and "Tekst (algemeen)" land here.
                                q.KTCategories = annotationTypes.GetRange(0, rand.Next(annotationTypes.Count));
                                // Each of these questions gets the same three options: Ja, Nee and
                                // Nvt.
                                q.PossibleAnswers.Add(1, new PossibleMeetlatAnswer("Ja", "Ja", false, false));
                                q.PossibleAnswers.Add(2, new PossibleMeetlatAnswer("Nee", "Nee", false, false));
                                // "Nvt" is stored under key 10 rather than 3. When it is the
                                // chosen answer, CalculateScore leaves the question out of both
                                // the total score and the total weight, and
                                // createMeasuringPointResults shows "Niet van toepassing" for it.
                                q.PossibleAnswers.Add(10, new PossibleMeetlatAnswer("Nvt", "Nvt", false, false));
                            }
                        }
                    });
                }

                // select only the questions that belong to the selected kind of text
                questions = questions.Where(q => q.KindOfText.Equals(kindOfTextId)).ToList();

                // The returned list only holds questions whose KindOfText equals kindOfTextId
                // exactly; questions of other kinds were enriched as well, including their random
                // draws, and are then discarded. A null kindOfTextId makes every Equals(null) call
                // return false, so the result is an empty list rather than an exception. An id not
                // in the kinds-of-text list also yields an empty list.
                return questions;
            }).ConfigureAwait(false); ;
        }
        #endregion

        // calculates the score of a document
        public double CalculateScore(List<MeetlatQuestion> questionsWithAnswers)
        {
            // An empty list returns -1 before any division, which keeps that case apart from the
            // NaN that an all-"Nvt" list produces further down. A null list throws a
            // NullReferenceException at the Count access.
            if (questionsWithAnswers.Count > 0)
            {
                // Both totals are doubles, so the half weights added for "Soms" are kept and the
                // final division is floating point.
                double totalScore = 0;
                double totalWeight = 0;
                // A single pass that only adds to the two totals, so the order of the questions
                // does not affect the result.
                for (int i = 0; i < questionsWithAnswers.Count; i++)
                {
                    // UseKTOnly is tested before the answer is read, so a text-analysis-only
                    // question is scored without touching its Answer; such a question does not
                    // need an Answer object at all, and any answer it carries is ignored here.
                    if (questionsWithAnswers[i].UseKTOnly)
                    {
                        // A fixed 8 is added regardless of the question's weight. With a weight of
                        // 20 the question contributes 8 of 20; with a weight of 5 it contributes 8
                        // of 5, so if it were the only counted question the ratio would be 1.6,
                        // which SendDocumentData would show as 384 points.
                        totalScore += 8;
                        // The weight is always added for these questions, so a text-analysis-only
                        // question is never left out of the denominator the way an "Nvt" answer
                        // is.
                        totalWeight += questionsWithAnswers[i].Weight;
                    }
                    else
                    {
                        // For every question without UseKTOnly the Answer object must be non-null,
                        // since its Value is read here. A null Value and "Nvt" both leave the
                        // question out entirely. An empty string is not null, so it passes this
                        // test and counts as a weighted answer with zero points. The comparison is
                        // case-sensitive, so "nvt" also counts as an answer worth nothing.
                        if (questionsWithAnswers[i].Answer.Value != null && !questionsWithAnswers[i].Answer.Value.Equals("Nvt"))
                        {
                            // The weight is added before the answer is examined, so every counted
                            // answer other than "Ja" or "Soms" (for example "Nee", "Misschien",
                            // "Weet niet") pulls the ratio down.
                            totalWeight += questionsWithAnswers[i].Weight;
                            // "Ja" earns the question's full weight; together with the line above,
                            // a "Ja" on weight 10 adds 10 to both totals.
                            if (questionsWithAnswers[i].Answer.Value != null && questionsWithAnswers[i].Answer.Value.Equals("Ja"))
                            {
                                totalScore += questionsWithAnswers[i].Weight;
                            }
                            // "Soms" is the only partial answer recognised; the two checks are
                            // exclusive in practice because one string cannot equal both.
                            if (questionsWithAnswers[i].Answer.Value != null && questionsWithAnswers[i].Answer.Value.Equals("Soms"))
                            {
                                // Dividing by 2d forces floating-point division even if Weight is
                                // an integer, so a weight of 5 gives 2.5 rather than 2.
                                totalScore += questionsWithAnswers[i].Weight / 2d;
                            }
                        }
                    }
                }
                // Worked example: "Ja" on weight 20, "Soms" on weight 10 and "Nee" on weight 10
                // give a score of 20 + 5 = 25 and a weight of 40, so the result is 0.625. If every
                // question was "Nvt" or had a null value, both totals are 0 and 0/0 yields NaN,
                // which SendDocumentData shows as "-". With only ordinary answers the result lies
                // between 0 and 1; text-analysis-only questions whose weight is below 8 can push
                // it above 1.
                return (double)totalScore / totalWeight;
            }
            else
            {
                // The -1 sentinel is not NaN, so SendDocumentData formats it like any score: an
                // empty question list yields a result text of -240 points.
                return -1;
            }
        }


        // Saves the document and the corresponding document data and returns a MeetlatDocumentData with a unique id
        public async Task<MeetlatDocumentData> SendDocumentData(string documentId, string typeOfDocument, string labelId, List<MeetlatQuestion> questionsWithAnswers)
        {
            // The body runs on a thread-pool thread. The steps are ordered on purpose: the score
            // is calculated before the result text because the text multiplies it by 240, and the
            // document is added to savedDocuments last, so an exception while scoring or building
            // the breakdown leaves nothing stored for that id. A null documentId makes ContainsKey
            // throw an ArgumentNullException, which the await rethrows.
            return await Task.Run(() =>
            {
                // create a request object, so all input can be validated 
                MeetlatDocumentDataRequest request =
                    new MeetlatDocumentDataRequest(documentId, typeOfDocument, labelId, questionsWithAnswers, string.Empty, string.Empty);

                // skip the document if it already exists
                // That's also the reason that SendDocumentData returns null when no document is saved
                if (!savedDocuments.ContainsKey(documentId))
                {
                    // create a document data with the validated request
                    MeetlatDocumentData documentData = new MeetlatDocumentData(request);

                    // for the use of the demo, use the documentId as dataId
                    documentData.MeetlatDataId = documentId;
                    // calulate the score
                    documentData.Score = CalculateScore(questionsWithAnswers);
                    // create result text
                    // With every answer "Nvt" nothing counts and the score is NaN: the text shows "-".
                    documentData.ResultText = string.Format("Je hebt de tekst beoordeeld. Het resultaat is {0} punten. De minimale score die wij als organisatie willen halen is {1}. De resultaten komen beschikbaar voor de schrijver van de tekst. Daarmee kan hij of zij de tekst verder verbeteren.", double.IsNaN(documentData.Score) ? "-" : (object)(documentData.Score * 240), 240);
                    // create results per category and measuring point
                    documentData.MeasuringPointsResults = createMeasuringPointResults(questionsWithAnswers);

                    // save the document data
                    savedDocuments.Add(documentId, documentData);
                    // The same object that was put into savedDocuments is returned, so later
                    // changes the caller makes to it also show up in what GetDocumentData returns
                    // for this id.
                    return documentData;
                }
                else
                {
                    // A repeated documentId returns null without scoring the new answers, so the
                    // first stored result stays in place; sending changed answers under the same
                    // id still gives null, and GetDocumentData keeps returning the first result.
                    // The request object built above is simply discarded in this case.
                    return null;
                }
            }).ConfigureAwait(false);
        }


        /// <summary>
        /// Builds the breakdown stored as MeasuringPointsResults: a dictionary from each question's
        /// Category to a list of pairs, where the first item is the measuring point text and the
        /// second a readable score line. It follows CalculateScore's rules for "Ja", "Soms", "Nvt"
        /// and text-analysis-only questions so the breakdown agrees with the total for those cases.
        /// </summary>
        private Dictionary<string, List<Tuple<string, string>>> createMeasuringPointResults(List<MeetlatQuestion> questionsWithAnswers)
        {
            // for every category, create and list of measuring points. For every measuring point, create a string with the
            // student's score and save this together with the weight of the measuring point
            Dictionary<string, List<Tuple<string, string>>> results = new Dictionary<string, List<Tuple<string, string>>>();
            // Questions are visited in list order, so within each category the pairs appear in the
            // same order as the questions that were passed in.
            questionsWithAnswers.ForEach(q =>
            {
                // The measuring point text is copied as-is into the first item of the pair.
                string point = q.MeasuringPoint;
                // Assigned in both branches of the if below before it is used.
                string score;

                // Starts at zero, so any answer other than "Ja", "Soms" or "Nvt" (for example
                // "Nee" or "Misschien") is shown as "0 punten van de" the weight.
                double value = 0;
                // Set when the question should be shown as not applicable instead of with points;
                // it is checked after the answer has been classified.
                bool nonApplicable = false;
                // IsNullOrEmpty treats both null and an empty string as no answer. Only when there
                // is no answer does UseKTOnly decide the outcome, so a text-analysis-only question
                // that does carry an answer is shown according to that answer. Every question must
                // have a non-null Answer object here, because its Value is read before UseKTOnly
                // is checked.
                if (!string.IsNullOrEmpty(q.Answer.Value))
                {
                    // The comparisons are exact and case-sensitive; "Nvt" marks the question not
                    // applicable, "Ja" takes the full weight, and "Soms" takes half of it as a
                    // double.
                    if(q.Answer.Value.Equals("Nvt")) nonApplicable = true;
                    else if(q.Answer.Value.Equals("Ja")) value = q.Weight;
                    else if(q.Answer.Value.Equals("Soms")) value = (q.Weight / 2d);
                }
                else if (q.UseKTOnly)
                {
                    // Without an answer, a question judged only by text analysis shows the same
                    // fixed 8 points that CalculateScore gives it.
                    value = 8;
                }
                else
                {
                    // CalculateScore leaves another unanswered question out, as it does "Nvt".
                    nonApplicable = true;
                }

                // Either branch produces a string that starts with two spaces and ends with two
                // newlines, so every score line has the same shape whatever the outcome.
                if (nonApplicable)
                {
                    // Used both for an "Nvt" answer and for an unanswered ordinary question; the
                    // weight is not shown in this case.
                    score = "  Niet van toepassing\n\n";
                }
                else
                {
                    // string.Format uses the current culture, so a decimal value depends on it:
                    // "Soms" on weight 5 gives "  2,5 punten van de 5" under a Dutch culture and "
                    // 2.5 punten van de 5" under an English one. A text-analysis-only question
                    // without an answer on weight 20 gives "  8 punten van de 20".
                    score = string.Format("  {0} punten van de {1}\n\n", value, q.Weight);
                }
                // The list for a category is created the first time that category is met, so only
                // categories that occur in the input get an entry. A null Category makes
                // ContainsKey throw an ArgumentNullException.
                if (!results.ContainsKey(q.Category))
                {
                    results.Add(q.Category, new List<Tuple<string, string>>());
                }
                // Pairs are appended, never merged, so two questions with the same measuring point
                // in one category produce two separate entries.
                results[q.Category].Add(Tuple.Create(point, score));
            });
            // An empty question list gives an empty dictionary.
            return results;
        }


        // Returns the document data of the given document id, or null when it cannot be found
        public async Task<MeetlatDocumentData> GetDocumentData(string documentId)
        {
            // The lookup runs through Task.Run like the other async members and reads the same
            // savedDocuments field that SendDocumentData fills.
            return await Task.Run(() =>
            {
                // TryGetValue yields the stored object itself, so the result is the same instance
                // that SendDocumentData returned for this id, or null when the id was never
                // stored. A null documentId makes TryGetValue throw an ArgumentNullException
                // inside the task, which the await rethrows.
                return savedDocuments.TryGetValue(documentId, out MeetlatDocumentData data) == true ? data : null;
            }).ConfigureAwait(false);
        }
    }
}
