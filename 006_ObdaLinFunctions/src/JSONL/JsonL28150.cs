/*
 * Collects the records of one export in memory and writes them as a JSON Lines file, one compact
 * JSON object per line. Callers set the folder organisation and its contact first, then add
 * corporate donors, individual donors and donations. Each of these is kept in a dictionary keyed
 * by its k, so a repeated key keeps the first object. AddDonation stamps each donation with the
 * folder and contact keys, so those two must be set before any donation is added. GenerateJSONL
 * then writes the folder, the contact, all corporates, all individuals and all donations, in that
 * order.
 */
using Newtonsoft.Json;
using ObdaLin.Functions.JSONL.F281;
using ObdaLin.Functions.JSONL.F281._50;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace ObdaLin.Functions.JSONL;

[ComVisible(true)]
[Guid("95C897B7-FBE9-4AB2-9FCB-9AF0AD1E2339")]
public interface IJsonL28150
{
    void AddFolder(OrganisationData folderData);
    void AddContact(ContactData contact);
    bool DonorCorporateExists(string key);
    bool DonorIndividualExists(string key);
    void AddDonorCorporate(OrganisationData data);
    void AddDonorIndividual(PhysicalPersonData data);
    void AddDonation(DonationData donation);
    bool GenerateJSONL(string path);
}

public class JsonL28150 : IJsonL28150
{
    /// <summary>
    /// Set by AddFolder and AddContact. A later call replaces the earlier object, so only one
    /// folder and one contact are written.
    /// </summary>
    private OrganisationData folder = null;
    private ContactData folderContact = null;

    /// <summary>
    /// Keyed by each object's k. The Values enumerations in GenerateJSONL give the output order
    /// within each group.
    /// </summary>
    private Dictionary<string, PhysicalPersonData> dIndivs = new Dictionary<string, PhysicalPersonData>();
    private Dictionary<string, OrganisationData> dCorps = new Dictionary<string, OrganisationData>();
    private Dictionary<string, DonationData> donations = new Dictionary<string, DonationData>();

    public JsonL28150() { }

    public void AddFolder(OrganisationData folderData)
    {
        folder = folderData;
    }

    public void AddContact(ContactData contact)
    {
        folderContact = contact;
    }

    public bool DonorCorporateExists(string key)
    {
        return dCorps.ContainsKey(key);
    }

    public void AddDonorCorporate(OrganisationData data)
    {
        // A donor whose key already exists is skipped, not replaced, so changes on a second object
        // with that key never reach the file. data.k must not be null.
        if (!DonorCorporateExists(data.k))
        {
            dCorps.Add(data.k, data);
        }
    }

    public bool DonorIndividualExists(string key)
    {
        return dIndivs.ContainsKey(key);
    }

    public void AddDonorIndividual(PhysicalPersonData data)
    {
        if (!DonorIndividualExists(data.k))
        {
            dIndivs.Add(data.k, data);
        }
    }

    public bool DonationExists(string key)
    {
        return donations.ContainsKey(key);
    }

    public void AddDonation(DonationData donation)
    {
        if (!DonationExists(donation.k))
        {
            // Reads folder and folderContact, so AddFolder and AddContact must come first. A
            // donation whose key already exists is skipped before this point and keeps its earlier
            // d and c.
            donation.d = folder.k;
            donation.c = folderContact.k;
            donations.Add(donation.k, donation);
        }
    }

    public bool GenerateJSONL(string path)
    {
        try
        {
            // Formatting.None keeps each object on a single line, which the one-object-per-line
            // layout needs. Null properties are dropped.
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Formatting.None
            };

            // Passing false for append truncates an existing file, and Encoding.UTF8 writes a
            // byte-order mark at the start.
            using (StreamWriter writer = new StreamWriter(path, false, Encoding.UTF8))
            {
                // If no folder or contact was set, SerializeObject writes the literal null on that
                // line.
                writer.WriteLine(JsonConvert.SerializeObject(folder, jsonSerializerSettings));
                writer.WriteLine(JsonConvert.SerializeObject(folderContact, jsonSerializerSettings));
                
                foreach(var corp in dCorps.Values)
                {
                    writer.WriteLine(JsonConvert.SerializeObject(corp, jsonSerializerSettings));
                }
                foreach (var indiv in dIndivs.Values)
                {
                    writer.WriteLine(JsonConvert.SerializeObject(indiv, jsonSerializerSettings));
                }
                foreach (var donation in donations.Values)
                {
                    writer.WriteLine(JsonConvert.SerializeObject(donation, jsonSerializerSettings));

                }
            }
            return true;
        }
        catch (Exception ex)
        {
            // Any exception, from opening the path to serialising a record, ends here. Disposing
            // the writer flushes the lines already written, so the file can be left partly filled.
            return false;
        }
    }
}
