/*
 * Collects one export in memory and writes it as a JSON Lines file, one compact object per line.
 * The flow matches JsonL28150, but donations are the DonationData type from the _71 namespace. The
 * folder and its contact are set first, and donors and donations go into dictionaries keyed by k,
 * where the first object for a key wins. AddDonation copies the folder and contact keys into each
 * donation. GenerateJSONL writes the folder, the contact, corporates, individuals and donations,
 * in that order.
 */
using Newtonsoft.Json;
using ObdaLin.Functions.JSONL.F281;
using ObdaLin.Functions.JSONL.F281._71;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace ObdaLin.Functions.JSONL;

[ComVisible(true)]
[Guid("6BE0393D-BBD8-40F1-911C-59DCAA1C05A0")]
public interface IJsonL28171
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

public class JsonL28171 : IJsonL28171
{
    /// <summary>
    /// AddFolder and AddContact replace these on each call, so only the last folder and contact are
    /// written.
    /// </summary>
    private OrganisationData folder = null;
    private ContactData folderContact = null;

    /// <summary>
    /// The key is each object's k. Enumerating Values in GenerateJSONL sets the line order within
    /// each group.
    /// </summary>
    private Dictionary<string, PhysicalPersonData> dIndivs = new Dictionary<string, PhysicalPersonData>();
    private Dictionary<string, OrganisationData> dCorps = new Dictionary<string, OrganisationData>();
    private Dictionary<string, DonationData> donations = new Dictionary<string, DonationData>();

    public JsonL28171() { }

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
        // A duplicate key leaves the stored donor unchanged and discards the new one. data.k must
        // not be null.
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
            // Needs folder and folderContact set beforehand, since both are dereferenced here. A
            // donation whose key is already stored never reaches this line.
            donation.d = folder.k;
            donation.c = folderContact.k;
            donations.Add(donation.k, donation);
        }
    }

    public bool GenerateJSONL(string path)
    {
        try
        {
            // No indentation keeps every record on its own single line, and null properties are
            // omitted.
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Formatting.None
            };

            // An existing file at path is overwritten, and the UTF8 encoding object adds a
            // byte-order mark.
            using (StreamWriter writer = new StreamWriter(path, false, Encoding.UTF8))
            {
                // A folder or contact that was never set is written as the literal null.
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
            // Every exception, from file access or serialisation, is turned into false. Lines
            // written before the failure stay in the file, because disposing the writer flushes
            // them.
            return false;
        }
    }
}
