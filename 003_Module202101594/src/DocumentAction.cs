/*
 * Creates records in the ERP through the COM session set up by the Session base class: a product
 * card, an inventory sheet, a trade or warehouse document, or the realisation of an existing
 * document into a follow-on one. Each method builds objects with Sesja.CreateObject, fills them
 * from a Product or NoviDocument, and persists them with Sesja.Save. Kompletuj may save a second
 * time after lowering quantities. Exceptions are caught, not thrown. DodajNowyTowar returns "OK"
 * or the error message. The other methods return a one-entry dictionary whose key is the success
 * flag and whose value is a document number or an error text.
 */
using CDNBase;
using Novi.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Module202101594
{
    /// <summary>
    /// Every method uses the Sesja created in the Session constructor, so an instance needs a
    /// logged-in ILogin, such as Logowanie.Login after a successful Zaloguj.
    /// </summary>
    public class DocumentAction : Session
    {
        public DocumentAction(ILogin login) : base(login) { }

        /// <summary>
        /// Adds one product card from pr and returns "OK" after Save. If any assignment or the save
        /// throws, it returns that exception's message instead.
        /// </summary>
        public string DodajNowyTowar(Product pr)
        {
            string info = "DodajNowyTwar method break.";
            try
            {
                CDNTwrb1.Towary te = Sesja.CreateObject("CDN.Towary");
                CDNTwrb1.ITowar nt = te.AddNew();

                nt.Kod = pr.Symbol;
                nt.Nazwa = pr.Name;
                nt.EAN = pr.Barcode;
                nt.JM = pr.Jm;
                // The rate is the fixed value 23 for every product, since Product supplies no rate
                // here.
                nt.Stawka = 23.00M;
                nt.Flaga = 2; //jako wyrób gotowy (!asortyment oznaczony jako „towar” nie awansuje na AIP później)

                // Only the price entry with Numer 1 receives pr.PriceZak. The other price entries
                // keep the values AddNew gave them.
                foreach (CDNTwrb1.ICena c in nt.Ceny)
                {
                    if (c.Numer == 1)
                    {
                        c.WartoscNetto = pr.PriceZak;
                        continue;
                    }
                }

                Sesja.Save();

                info = "OK";

            }
            catch (AccessViolationException ave)
            {
                info = ave.Message;
            }
            catch (Exception ex)
            {
                info = ex.Message;
            }

            return info;
        }

        /// <summary>
        /// Builds an inventory-sheet header linked to the document TrN_TrNID, with one element per
        /// product. When inwMethod is 3, a product whose element fails is skipped. Any other value
        /// stops at the first failure and returns false with that product's position and name,
        /// without saving.
        /// </summary>
        public Dictionary<bool, string> DodajAIP(NoviDocument newNoviDok, int TrN_TrNID, int inwMethod)
        {
            Novi.CommonLib.Logger.DefaultLogger.Log("ERPOptimaPlugin: Wywołanie metody DodajAIP, metoda nr:" + inwMethod.ToString());

            try
            {
                CDNHlmn.PodArkuszInwNagColl inv = Sesja.CreateObject("CDN.PodArkuszInwNagColl");
                CDNHlmn.IPodArkuszInwNag ni = (CDNHlmn.IPodArkuszInwNag)inv.AddNew();
                
                ni.TrNId = TrN_TrNID;
                bool continueOnIssue = inwMethod == 3;

                bool isOK = true;
                int pos = 0;
                string msgProduct = "";

                CDNBase.ICollection cPodArkElementy = ni.PodArkElementy;

                // pos counts every product attempted, skipped ones included, so msgProduct gives
                // the 1-based place in NoviProducts. For example, a failure on the second product
                // yields "pozycja nr:2 :" followed by its name.
                foreach (Product p in newNoviDok.NoviProducts)
                {
                    try
                    {
                        pos++;
                        msgProduct = $"pozycja nr:{pos} :{p.Name}";
                        CDNHlmn.IPodArkuszInwElem ipie = (CDNHlmn.IPodArkuszInwElem)cPodArkElementy.AddNew();

                        ipie.TwrKod = p.Symbol;
                        ipie.Ilosc = (double)p.Quantity;
                    }
                    catch
                    {
                        if (!continueOnIssue)
                        {
                            isOK = false;
                            break;
                        }
                    }
                }

                // With continueOnIssue, isOK never becomes false. The sheet is then saved even if
                // some products were skipped, and the result only reports NumerNr.
                if (!isOK)
                    return new Dictionary<bool, string>() { { false, msgProduct } };
                else
                {
                    Sesja.Save();
                    return new Dictionary<bool, string>() { { true, "AIP nr." + ni.NumerNr.ToString() } };
                }
            }
            catch (AccessViolationException ave)
            {
                return new Dictionary<bool, string>() { { false, ave.Message } };
            }
            catch (Exception ex)
            {
                return new Dictionary<bool, string>() { { false, ex.Message } };
            }
        }

        /// <summary>
        /// Creates one document of newNoviDok.DocType with a line per product, saves it, and
        /// returns NumerPelny under the key true.
        /// </summary>
        public Dictionary<bool, string> DodajDokument(NoviDocument newNoviDok)
        {
            Novi.CommonLib.Logger.DefaultLogger.Log("ERPOptimaPlugin: Wywołanie metody DodajDokument.");

            try
            {
                CDNHlmn.DokumentyHaMag doki = Sesja.CreateObject("CDN.DokumentyHaMag");
                CDNHlmn.IDokumentHaMag nd = (CDNHlmn.IDokumentHaMag)doki.AddNew();
                CDNBase.ICollection kontr = Sesja.CreateObject("CDN.Kontrahenci");

                // For AIP, PZ, PZK and ZAMOWIENIE, the counterparty is always the record coded
                // !NIEOKREŚLONY!. Other types look it up by ContractorId, doubling any single
                // quote so the code stays inside the literal. A null ContractorId becomes an empty
                // code.
                CDNHeal.IKontrahent knt = newNoviDok.DocType != DocumentTypes.AIP
                    && newNoviDok.DocType != DocumentTypes.PZ
                    && newNoviDok.DocType != DocumentTypes.PZK
                    && newNoviDok.DocType != DocumentTypes.ZAMOWIENIE ?
                        kontr[$"Knt_Kod='{(newNoviDok.ContractorId?.ToString() ?? "").Replace("'", "''")}'"] : kontr[$"Knt_Kod='{"!NIEOKREŚLONY!"}'"];

                CDNBase.ICollection plat = Sesja.CreateObject("CDN.FormyPlatnosci");
                // The payment form is always the entry at index 1 of the payment-forms collection,
                // whatever the document type.
                OP_KASBOLib.FormaPlatnosci fp = plat[1];

                // Each case sets TypDokumentu and a Rodzaj equal to it times 1000 (FZ: 301 and
                // 301000), then copies the external number. Only AIP sets Bufor to 0; every other
                // case sets 1. A DocType with no case here, such as PAR, leaves these properties
                // as AddNew created them.
                switch (newNoviDok.DocType)
                {
                    case DocumentTypes.FA:
                        nd.Rodzaj = 307000;
                        nd.TypDokumentu = 307;
                        nd.NumerObcy = newNoviDok.Number;
                        nd.Bufor = 1;
                        break;
                    case DocumentTypes.FZ:
                        nd.Rodzaj = 301000;
                        nd.TypDokumentu = 301;
                        nd.NumerObcy = newNoviDok.Number;
                        nd.Bufor = 1;
                        break;
                    case DocumentTypes.PARAGON:
                        nd.Rodzaj = 309000;
                        nd.TypDokumentu = 309;
                        nd.NumerObcy = newNoviDok.Number;
                        nd.Bufor = 1;
                        break;
                    case DocumentTypes.PZ:
                        nd.Rodzaj = 303000;
                        nd.TypDokumentu = 303;
                        nd.NumerObcy = newNoviDok.Number;
                        nd.Bufor = 1;
                        break;
                    case DocumentTypes.RWPier:
                        nd.Rodzaj = 305000;
                        nd.TypDokumentu = 305;
                        nd.NumerObcy = newNoviDok.Number;
                        nd.Bufor = 1;
                        break;
                    case DocumentTypes.MMPier:
                        nd.Rodzaj = int.Parse("308000");
                        nd.TypDokumentu = 308;
                        nd.NumerObcy = newNoviDok.Number;
                        nd.Bufor = 1;
                        break;
                    case DocumentTypes.WZ:
                        nd.Rodzaj = 302000;
                        nd.TypDokumentu = 302;
                        nd.NumerObcy = newNoviDok.Number;
                        nd.Bufor = 1;
                        break;
                    case DocumentTypes.ZW:
                        nd.Rodzaj = 306000;
                        nd.TypDokumentu = 306;
                        nd.NumerObcy = newNoviDok.Number;
                        nd.Bufor = 1;
                        break;
                    case DocumentTypes.PZK:
                        nd.Rodzaj = 317000;
                        nd.TypDokumentu = 317;
                        nd.NumerObcy = newNoviDok.Number;
                        nd.Bufor = 1;
                        break;
                    case DocumentTypes.ZAMOWIENIE:
                        nd.Rodzaj = 304000;
                        nd.TypDokumentu = 304;
                        nd.NumerObcy = newNoviDok.Number;
                        nd.Bufor = 1;
                        break;
                    case DocumentTypes.AIP:
                        nd.Rodzaj = int.Parse("311000");
                        nd.TypDokumentu = 311;
                        nd.NumerObcy = newNoviDok.Number;
                        nd.Bufor = 0;
                        break;
                }

                nd.Uwagi = newNoviDok.Uwagi;
                // The document date is the local time of this call, not a date carried by
                // newNoviDok.
                nd.DataDok = DateTime.Now;
                nd.FormaPlatnosci = fp;
                nd.Podmiot = (CDNHeal.Kontrahent)knt;
                // The source warehouse comes from WarehouseId for every document type.
                nd.MagazynZrodlowyID = newNoviDok.WarehouseId;

                Novi.CommonLib.Logger.DefaultLogger.Log($"ERPOptimaPlugin: Ilość pozycji={newNoviDok.NoviProducts.Count()}");
                int skoitekm = 0;
                
                CDNBase.ICollection cElementy = nd.Elementy;
                foreach (Product p in newNoviDok.NoviProducts)
                {
                    skoitekm++;
                    Novi.CommonLib.Logger.DefaultLogger.Log($"{skoitekm}:{p.Symbol}");

                    CDNHlmn.IElementHaMag el = (CDNHlmn.IElementHaMag)cElementy.AddNew();
                    el.TowarKod = p.Symbol;

                    // AIP lines receive the quantity through IloscJM, while every other type
                    // writes Ilosc.
                    if (newNoviDok.DocType == DocumentTypes.AIP)
                    {
                        el.IloscJM = (double)p.Quantity; //novi bez uwzględnienia przelicznika
                    }
                    else
                    {
                        el.Ilosc = (double)p.Quantity;
                    }

                    // Only PZ, PZK, FA and FZ lines get p.Price. For the other types, no price is
                    // set here.
                    if(newNoviDok.DocType == DocumentTypes.PZ ||
                       newNoviDok.DocType == DocumentTypes.PZK ||
                       newNoviDok.DocType == DocumentTypes.FA ||
                       newNoviDok.DocType == DocumentTypes.FZ)
                    {
                        el.Cena0WD = p.Price; //0 dla AIP
                    }
                }

                // One Save writes the header and all lines. NumerPelny is read only after it and
                // returned as the success value.
                Sesja.Save();
                return new Dictionary<bool, string>() { { true, nd.NumerPelny } };
            }
            catch (AccessViolationException ave)
            {
                return new Dictionary<bool, string>() { { false, ave.Message } };
            }
            catch (Exception ex)
            {
                return new Dictionary<bool, string>() { { false, ex.Message } };
            }
        }

        /// <summary>
        /// Realises an existing document, found by its full number, into a follow-on document
        /// through SerwisHaMag.AgregujDokumenty. For MMPier and PARAGON with mixed content, it then
        /// lowers line quantities on the created document to those in completeNoviDok.
        /// </summary>
        public Dictionary<bool,string> Kompletuj(NoviDocument completeNoviDok)
        {
            Novi.CommonLib.Logger.DefaultLogger.Log("ERPOptimaPlugin: Wywołanie metody Kompletuj.");

            // PAR and AIP are refused before any database access. Types not covered by the switch
            // below are refused there with the same message.
            if(completeNoviDok.DocType == DocumentTypes.PAR || completeNoviDok.DocType == DocumentTypes.AIP) //RWPier też kompletujemy
                return new Dictionary<bool, string>() { {false, $"Dokument typu {completeNoviDok.DocType} nie podlega realizacji."} };
            
            try
            {
                var conn = Sesja.Connection;
                ADODB.Recordset r = new ADODB.Recordset();
                // When several documents share the number, top 1 with descending order picks the
                // row with the highest TrN_TrNId. A null number becomes an empty string, and
                // single quotes are doubled.
                string sql = $"select top 1 TrN_TrNId as ID from cdn.TraNag where TrN_NumerPelny='{(completeNoviDok.Number ?? "").Replace("'", "''")}' order by TrN_TrNId desc ";
                r.Open(sql, conn, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockReadOnly, (int)ADODB.CommandTypeEnum.adCmdText);
                // A static cursor makes RecordCount available, so zero means no document has this
                // number.
                if (r.RecordCount == 0)
                    return new Dictionary<bool, string>() { { false, $"Brak dokumentu nr: {completeNoviDok.Number}" } };
                
                // The id is copied out because the recordset r is then passed to AgregujDokumenty
                // and later reopened with a different query.
                var source_id = r.Fields[0].Value;

                CDNHlmn.SerwisHaMag ds = Sesja.CreateObject("Cdn.SerwisHaMag");
                bool isPartialAction = false;
                string docType = "";

                // Each case passes the source type code, the recordset holding the source id, the
                // warehouse and a target type code. docType is only the label put in the result
                // text.
                switch (completeNoviDok.DocType)
                {
                    case DocumentTypes.FA:
                        ds.AgregujDokumenty(307, r, completeNoviDok.WarehouseId, 301, null); //FA->FZ
                        docType = "FZ";
                        break;
                    case DocumentTypes.WZ:
                        ds.AgregujDokumenty(302, r, completeNoviDok.WarehouseId, 306, null); //WZ->WZ
                        docType = "WZ";
                        break;
                    case DocumentTypes.RWPier:
                        ds.AgregujDokumenty(305, r, completeNoviDok.WarehouseId, 306, null); //RW->WZ
                        docType = "WZ";
                        break;
                    case DocumentTypes.MMPier:
                        ds.AgregujDokumenty(308, r, completeNoviDok.WarehouseId, 306, null); //MM->WZ
                        docType = "WZ";
                        isPartialAction = completeNoviDok.ContentDocType == ContentDocumentType.Mieszane;
                        break;
                    case DocumentTypes.FZ:
                        ds.AgregujDokumenty(301, r, completeNoviDok.WarehouseId, 307, null); //FZ->PZ
                        docType = "PZ";
                        break;
                    case DocumentTypes.PARAGON:
                        ds.AgregujDokumenty(309, r, completeNoviDok.WarehouseId, 307, null); //PARAGON->PZ
                        docType = "PZ";
                        isPartialAction = completeNoviDok.ContentDocType == ContentDocumentType.Mieszane;
                        break;
                    case DocumentTypes.ZW:
                        ds.AgregujDokumenty(306, r, completeNoviDok.WarehouseId, 302, null); //ZW->FS
                        docType = "FS";
                        break;
                    default:
                        return new Dictionary<bool, string>() { {false, $"Dokument typu {completeNoviDok.DocType} nie podlega realizacji."} };
                }
                Sesja.Save();
                
                string comment = "";

                if (isPartialAction)
                {
                    System.Threading.Thread.Sleep(2000);

                    Novi.CommonLib.Logger.DefaultLogger.Log($"Proces kompletacji częściowej novi doc: {completeNoviDok.Number}");

                    // For MMPier, the query finds the newest document whose TrN_FaId equals the
                    // source id. For PARAGON, it reads the TrN_FaId of the source row itself.
                    // Either way, the id found is the document adjusted below.
                    string sqlSelectFromsource =
                        (completeNoviDok.DocType == DocumentTypes.MMPier)                     
                        ? $"select top 1 TrN_TrNId as ID from cdn.TraNag where TrN_FaId={source_id} order by TrN_TrNId desc "
                        : $"select top 1 TrN_FaId as ID from cdn.TraNag where TrN_TrNId={source_id} order by TrN_TrNId desc ";
                        

                    r.Close();
                    r.Open(sqlSelectFromsource, conn, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockReadOnly, (int)ADODB.CommandTypeEnum.adCmdText);
                    // If no row is found, the method still returns success, and comment stays
                    // empty.
                    if (r.RecordCount > 0)
                    {
                        var aggregate_id = r.Fields[0].Value;

                        CDNHlmn.DokumentyHaMag doki = Sesja.CreateObject("CDN.DokumentyHaMag");
                        CDNHlmn.IDokumentHaMag ndoc = (CDNHlmn.IDokumentHaMag)doki[$"TrN_TrNId={aggregate_id}"];
                
                        string erpNum = ndoc.NumerPelny;
                        Novi.CommonLib.Logger.DefaultLogger.Log($"Proces kompletacji częściowej erp doc: {erpNum}");

                        bool hasChanges = false;

                        foreach(var pos in ndoc.Elementy)
                        {
                            CDNHlmn.IElementHaMag el = (CDNHlmn.IElementHaMag)pos;
                            string posMsg = $"pozycja: {el.TowarNazwa} {el.TowarEAN} {el.Ilosc.ToString("0.00")}";
                            // A line matches the first product whose Barcode equals its TowarEAN,
                            // so products sharing a barcode all map to the first one. Lines with
                            // no match are only logged.
                            Product p = completeNoviDok.NoviProducts.Find(i => i.Barcode == el.TowarEAN); //symbol nie wysyłamy, bo problem gdy jest tylko bufor!!!

                            if (p != null)
                            {
                                // Quantities are only lowered. A 10.00 line with product quantity
                                // 7 becomes 7 and is logged as "... 10.00 na 7.00". A product
                                // quantity of 12 leaves the line at 10.
                                if(p.Quantity < (decimal)el.Ilosc)
                                {
                                    el.Ilosc = (double)p.Quantity;
                                    posMsg += $" na {p.Quantity.ToString("0.00")}";
                                    hasChanges = true;
                                }
                                else
                                {
                                    posMsg += $" bez korekty (rozliczenie pełne)";
                                }
                            }
                            else
                            {
                                posMsg += " brak w noviDoc";
                            }
                            
                            Novi.CommonLib.Logger.DefaultLogger.Log(posMsg);
                        }

                        // The second Save runs only when some line was lowered. Only then does the
                        // result text say "częściowo".
                        if(hasChanges)
                        {
                            Sesja.Save();
                            comment = "częściowo";
                        }
                        
                    }
                }

                return new Dictionary<bool, string>() { { true, $"Zrealizowano {comment} {completeNoviDok.Number} do {docType}."} };
            }
            catch (AccessViolationException ave)
            {
                return new Dictionary<bool, string>() { { false, ave.Message } };
            }
            catch (Exception ex)
            {
                return new Dictionary<bool, string>() { { false, ex.Message } };
            }
        }
    }
}
