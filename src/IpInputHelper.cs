/*
 * Keeps an address, a port and a platform ID in static fields that the static getters return. It
 * also reads and rewrites a text file whose lines have the form id_address_flag. Loading records
 * each address under its id and makes a line flagged 1 the current address. Rewriting sets the
 * flag of one chosen line and the flags of all other lines.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;

public class IpInputHelper : MonoBehaviour
{
    /// <summary>
    /// These are static, so every instance and the static getters share them; ReadipTextForAll can
    /// replace address.
    /// </summary>
    private static string address = "192.168.60.25";
    private static string port = "16010";
    private static string platformID = string.Empty;

    private Dictionary<int, string> IpTexts = new Dictionary<int, string>();
    private string iptext = string.Empty;
    private bool isFirstReadIp = true;

    void Start()
    {

    }


    void OnGUI()
    {
    }

    private int ReadTxtContentFile(int indexLine, string path, string newline)
    {
        if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(newline) || indexLine < 0)
        {
            return -1;
        }

        string[] TextLines = newline.Split(new char[] { '&' });

        string[] WeatherInfoLType = File.ReadAllLines(path, Encoding.Default);

        for (int i = 0; i < WeatherInfoLType.Length; i++)
        {
            string s = WeatherInfoLType[i];
            string[] IpDataKV = s.Split(new char[] { '_' });

            if (i != indexLine)
            {
                WeatherInfoLType[i] = IpDataKV[0] + '_' + IpDataKV[1] + '_' + TextLines[0];
            }
            else
            {
                WeatherInfoLType[i] = IpDataKV[0] + '_' + IpDataKV[1] + '_' + TextLines[1];
            }
        }
        File.WriteAllLines(path, WeatherInfoLType);
        return 0;
    }

    //读取Ip
    private int ReadipTextForAll(string path)
    {
        FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
        StreamReader sr = new StreamReader(fs);

        string newLine = string.Empty;
        int count = 0;
        int isSelectedIpId = 0;
        do
        {
            newLine = sr.ReadLine();
            if (newLine != null)
            {
                string[] IpDataKV = newLine.Split(new char[] { '_' });
                string[] IpType = IpDataKV[1].Split(new char[] { '.' });
                // Lines whose middle field does not split into exactly four dot-separated parts
                // are skipped.
                if (IpType.Length != 4) continue;

                for(int i = 0; i < IpType.Length; ++i)
                {
                    if (IpType[i].Length < 2) continue;

                    int x = 0;
                    if (!int.TryParse(IpType[i], out x)) continue;
                }
                

                count = Convert.ToInt32(IpDataKV[0]);
                isSelectedIpId = Convert.ToInt32(IpDataKV[2]);

                if (isSelectedIpId == 1)
                {
                    address = IpDataKV[1];
                }
                // Only the first line with a given id is recorded. The method returns the id of
                // the last accepted line, or 0 when none is accepted.
                if (!IpTexts.ContainsKey(count))
                {
                    IpTexts.Add(count, IpDataKV[1]);
                }
            }
        } while (newLine != null);
        sr.Close();
        fs.Close();
        return count;
    }

    public static string getIpAddressForIp()
    {
        return address;
    }

    public static string getIpAddressForPort()
    {
        return port;
    }

    public static string GetPlatformID()
    {
        return platformID;
    }

}
