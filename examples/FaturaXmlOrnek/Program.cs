using System;
using System.IO;
using Newtonsoft.Json;
using SelvoFen.Efatura.Common.EfaturaModels;
using SelvoFen.Efatura.Common.Enums;
using SelvoFen.Efatura.Common.Models;
using SelvoFen.Efatura.Common.XMLProcess;

namespace FaturaXmlOrnek
{
    /// <summary>
    /// Reads an EfRequestModel JSON file (the one shipped beside it, or the path given), writes its
    /// e-archive invoice XML next to it and prints the EDM status text for a status code.
    /// </summary>
    internal static class Program
    {
        static void Main(string[] args)
        {
            string jsonDosyasi = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ornek-fatura.json");
            EfRequestModel model = JsonConvert.DeserializeObject<EfRequestModel>(File.ReadAllText(jsonDosyasi));

            string xmlDosyasi = Path.ChangeExtension(jsonDosyasi, ".xml");
            new XmlCreator().GetEdmXmlDocument(model, xmlDosyasi, true, new GibUser { IsInvoiceuser = false });
            Console.WriteLine("Fatura XML: " + xmlDosyasi);

            EfResponseModel yanit = new EfResponseModel();
            yanit.SetStatusses(Entegrator.Edm, "ACCEPTED - SUCCEED");
            Console.WriteLine("EDM durumu (ACCEPTED - SUCCEED): " + yanit.StatusSonuc);
        }
    }
}
