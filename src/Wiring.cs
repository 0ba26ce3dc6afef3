/*
 * Builds an HTML wiring report for the current room from
 * `MainWindow.listRoomController.room.peripherals`, shows it in the wiring step's browser control,
 * and can turn it into a PDF. The constructor hooks the step's Previous, Next and Print buttons,
 * then calls `CreateHtmlFile` and points `WB_Wiring` at the resulting file. `CreateHtmlFile` first
 * flattens the peripherals into input rows and output rows, and asks `FindAllOutputHeatingCooling`
 * to name outputs of actuator thermostats. It then writes both lists as pairs of side-by-side
 * tables, followed by a section per slave or master thermostat. Printing rebuilds the same file
 * with automatic image sizing, runs wkhtmltopdf on it and opens the PDF.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Product_Configuration_Tool.ClassesRessouces.Tools;

namespace Product_Configuration_Tool
{
    public class Wiring
    {
        /// <summary>
        /// Input rows for the report. `CreateHtmlFile` rebuilds this list on every call, and its
        /// row-writing loops index into it by position.
        /// </summary>
        List<AProject.InOutput> listTempsInput;

        /// <summary>
        /// Output rows for the report. Like the input list, it is rebuilt on every call, and each
        /// peripheral can add one, two or several entries per listed output.
        /// </summary>
        List<AProject.InOutput> listTempsOutput;

        /// <summary>
        /// Report path in the application temp directory. The constructor, `CreateHtmlFile` and the
        /// print handler all share this one path, so every rebuild overwrites the previous report.
        /// </summary>
        String fileHtml = ApplicationSettings.TempDirPath + "\\ReportWiring.html";

        /// <summary>
        /// Message window from the last print that met the exit-code check; kept in a field so the
        /// window object outlives the handler.
        /// </summary>
        private Windows.WD_Message windowsMessage;

        /// <summary>
        /// Sets the localized Previous/Next captions, attaches the three button handlers, then
        /// builds the on-screen report with the image at 400 by 200.
        /// </summary>
        public Wiring()
        {
            MainWindow.listRoomController.menu.theUserControlWiring.LA_LibBtnPrevious.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelStep2;
            MainWindow.listRoomController.menu.theUserControlWiring.BT_Previous.Click += new RoutedEventHandler(BT_Back_Click);
            MainWindow.listRoomController.menu.theUserControlWiring.LA_LibBtnNext.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelStep4;
            MainWindow.listRoomController.menu.theUserControlWiring.BT_Next.Click += new RoutedEventHandler(BT_Next_Click);
            MainWindow.listRoomController.menu.theUserControlWiring.BT_Print.Click += new RoutedEventHandler(BT_Print_Click);

            // `CreateHtmlFile` catches and logs its own exceptions, so a failure here does not
            // stop construction. The old file has already been deleted at that point, which is why
            // the existence check below is needed.
            CreateHtmlFile("400", "200");
            if (File.Exists(fileHtml))
            {
                // The browser control is given the report as a file URI. If generation failed, its
                // previous source is left unchanged.
                Uri uriPictofram = new Uri(fileHtml, UriKind.RelativeOrAbsolute);
                MainWindow.listRoomController.menu.theUserControlWiring.WB_Wiring.Source =  uriPictofram;
            }
        }

        /// <summary>
        /// Deletes the old report, gathers the input and output rows, then writes the whole HTML
        /// document. The width and height strings go straight into the image's inline style, for
        /// example "400" for the screen or "auto" for printing. Any exception is logged at low
        /// priority and leaves either no file or a partly written one.
        /// </summary>
        private void CreateHtmlFile(string widthImage, string heigthImage)
        {
            try
            {
                // Deleting first means a failure before the writer opens leaves no report. The
                // caller's `File.Exists` check relies on that.
                if (File.Exists(fileHtml))
                {
                    File.Delete(fileHtml);
                }

                var nbInput = 0;
                // Only peripherals marked `In` or `InOut` give input rows; `nbInput` always equals
                // the number of rows added.
                listTempsInput = new List<AProject.InOutput>();
                foreach (var p in MainWindow.listRoomController.room.peripherals)
                {
                    if (p.InputOrOutput == TypeInOut.In || p.InputOrOutput == TypeInOut.InOut)
                    {
                        // An SCS peripheral gives one row whose media column is the enum name. Any
                        // other medium gives one row per entry of `listPositionInRc`, with that
                        // entry's name as the media. An empty position list therefore adds
                        // nothing.
                        if (p.media == MediaType.SCS)
                        {
                            AProject.InOutput intemp = new AProject.InOutput();
                            intemp.media = p.media.ToString();
                            intemp.reference = p.reference;
                            intemp.name = p.info;
                            intemp.id = p.id;
                            listTempsInput.Add(intemp);
                            nbInput++;
                        }
                        else
                        {

                            foreach (var x in p.listPositionInRc)
                            {
                                AProject.InOutput intemp = new AProject.InOutput();
                                intemp.media = x.name;
                                intemp.reference = p.reference;
                                intemp.name = p.info;
                                intemp.id = p.id;
                                listTempsInput.Add(intemp);
                                nbInput++;
                            }
                        }
                    }
                }

                // Half the inputs, rounded up, go in the left table. For example, 5 inputs give
                // `nbRow` = 3, so indices 0 to 2 go left and 3 to 4 go right. With 0 inputs both
                // tables are empty.
                double nbRow = Math.Ceiling((double)nbInput / (double)2);

                int nbOutput = 0;

                listTempsOutput = new List<AProject.InOutput>();
               // Filled only for actuator thermostats. The variable outlives the loop, but it is
               // read only in the thermostat branch, right after being refilled for the same
               // peripheral.
               List<AProject.ActuatorPumpSetting> listTempActPumpSetting = new List<AProject.ActuatorPumpSetting>();
                foreach (var p in MainWindow.listRoomController.room.peripherals)
                {
                    if (p.InputOrOutput == TypeInOut.Out || p.InputOrOutput == TypeInOut.InOut)
                    {
                        if (p.type == PeripheralType.ActuatorThermostat)
                        {
                            // `FindAllOutputHeatingCooling` always assigns a fresh list, even when
                            // it fails, so the index check below never sees null.
                            listTempActPumpSetting = new List<AProject.ActuatorPumpSetting>();
                            FindAllOutputHeatingCooling(p, out listTempActPumpSetting);
                        }
                        // A peripheral with no output list contributes nothing, even when it is
                        // marked as an output.
                        if (p.listOutput != null)
                        {
                            foreach (var x in p.listOutput)
                            {
                                // Outputs numbered "A" or "B" become two rows each: "A" yields
                                // "A1" and "A2", both carrying the output's own name.
                                if (x.number == "A" || x.number == "B")
                                {
                                    AProject.InOutput outTemp = new AProject.InOutput {
                                        media = x.number + "1",
                                        reference = p.reference,
                                        name = x.name,
                                        id = p.id
                                    };
                                    listTempsOutput.Add(outTemp);
                                    nbOutput++;
                                    outTemp = new AProject.InOutput {
                                        media = x.number + "2",
                                        reference = p.reference,
                                        name = x.name,
                                        id = p.id
                                    };
                                    listTempsOutput.Add(outTemp);
                                    nbOutput++;
                                }
                                else if (p.listOutput[0].choiceOfModeOfUse == ModeOfUse.Shutter.ToString() && x.number == "S1")
                                {
                                    // When the first output is in shutter mode, its S1 row is
                                    // labeled with that first output's name. This branch is tested
                                    // before the four-output case, so it applies to any output
                                    // count.
                                    AProject.InOutput outTemp = new AProject.InOutput();
                                    outTemp.name = p.listOutput[0].name;
                                    outTemp.media = x.number;
                                    outTemp.reference = p.reference;
                                    outTemp.id = p.id;
                                    listTempsOutput.Add(outTemp);
                                    nbOutput++;
                                }
                                else if (p.listOutput.Count == 4)
                                {
                                    // A peripheral with exactly four outputs takes this branch for
                                    // every output other than A/B or the S1 shutter case. The
                                    // thermostat-specific naming further down therefore never
                                    // applies to it. S3 is named after the third output when that
                                    // output is in shutter mode; any other output keeps its own
                                    // name.
                                    if (p.listOutput[2].choiceOfModeOfUse == ModeOfUse.Shutter.ToString() && x.number == "S3")
                                    {
                                        AProject.InOutput outTemp = new AProject.InOutput();
                                        outTemp.name = p.listOutput[2].name;
                                        outTemp.media = x.number;
                                        outTemp.reference = p.reference;
                                        outTemp.id = p.id;
                                        listTempsOutput.Add(outTemp);
                                        nbOutput++;
                                    } 
                                    else
                                    {
                                        AProject.InOutput outTemp = new AProject.InOutput();
                                        outTemp.name = x.name;
                                        outTemp.media = x.number;
                                        outTemp.reference = p.reference;
                                        outTemp.id = p.id;
                                        listTempsOutput.Add(outTemp);
                                        nbOutput++;
                                    }
                                    
                                }
                                else
                                {
                                    // Default case: the output number becomes the media column.
                                    // The name is chosen by the peripheral type below and stays
                                    // unset when no rule supplies one.
                                    AProject.InOutput outTemp = new AProject.InOutput {
                                        media = x.number,
                                        reference = p.reference,
                                    };

                                    if (p.type == PeripheralType.ActuatorThermostat)
                                    {
                                        // The digits after "S" select a position in the
                                        // heating/cooling list. For example, "S2" reads entry 2
                                        // when the list has at least 3 entries; otherwise the name
                                        // is left empty. A number with no digits after removing
                                        // "S" throws, and the report is abandoned through the
                                        // catch below.
                                        if (Convert.ToInt32(x.number.Replace("S", "")) < listTempActPumpSetting.Count)
                                        {
                                            AProject.ActuatorPumpSetting actuatorPumpSetting = listTempActPumpSetting[Convert.ToInt32(x.number.Replace("S", ""))];
                                            outTemp.name = actuatorPumpSetting.nameFunction + " (" + actuatorPumpSetting.typeActuatorPump.ToString() + ")";
                                        }
                                    }
                                    else if (p.type.IsThermostatSlaveOrMaster())
                                    {
                                        // Slave and master thermostat outputs are labeled with the
                                        // peripheral's info text instead of the output's name.
                                        outTemp.name = p.info; 
                                    }
                                    else
                                    {
                                        outTemp.name = x.name;
                                    }

                                    outTemp.id = p.id;
                                    listTempsOutput.Add(outTemp);
                                    nbOutput++;
                                }
                            }
                        }
                    }
                }

                string macAddress = "";
                // Index 0 is read as the room controller here, in the title and in the image
                // choice, so an empty peripheral list ends in the catch. An id equal to this
                // literal leaves the MAC line blank.
                if (MainWindow.listRoomController.room.peripherals[0].id != "00:04:74:::")
                {
                    macAddress = MainWindow.listRoomController.room.peripherals[0].id;
                }

                // Outputs are split the same way as inputs: 7 outputs give 4 rows on the left (0
                // to 3) and 3 rows on the right (4 to 6).
                double nbRow1 = Math.Ceiling((double)nbOutput / (double)2);

                // The file is complete only after the `Dispose` at the end flushes and closes the
                // writer.
                StreamWriter ws = new StreamWriter(fileHtml);

                ws.WriteLine("<HTML>");
                ws.WriteLine("<head>");
                ws.WriteLine("<meta content='text/html; charset=utf-8' http-equiv='Content-Type' />");
                ws.WriteLine("</head>");
                ws.WriteLine("<body>");
                ws.WriteLine("<FONT FACE='arial'>");
                // Peripheral texts and translated labels are concatenated into the markup without
                // escaping.
                ws.WriteLine("<label id='Title' style='color:#8A8A8A; font-size:65px'>" + MainWindow.listRoomController.room.peripherals[0].info + "</label>");
                ws.WriteLine("<br>");
                ws.WriteLine("<br>");
                ws.WriteLine("<label id='Title' style='color:#8A8A8A; font-size:24px'>" + MainWindow.translatorManager.translatorManagerLabels.titleRcMacAdress + " : " + macAddress + "</label>");
                ws.WriteLine("<br>");
                ws.WriteLine("<br>");
                // The room controller's reference selects one of two images under the
                // application's Images folder. Both use the caller's width and height.
                if (MainWindow.listRoomController.room.peripherals[0].reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                {
                    ws.WriteLine("<center><input name='imageRC' type='image' src='" + System.Windows.Forms.Application.StartupPath + "/Images/Rc.png' style='margin:0px;display:block; width:" + widthImage + "; height:" + heigthImage + ";'/></center>");
                }
                else
                {
                    ws.WriteLine("<center><input name='imageRC' type='image' src='" + System.Windows.Forms.Application.StartupPath + "/Images/048408RC8Modules.png' style='margin:0px;display:block; width:" + widthImage + "; height:" + heigthImage + ";'/></center>");
                }

                ws.WriteLine("<br>");
                ws.WriteLine("<br>");
                ws.WriteLine("<label id='Input' style='color:black; font-size:24px'>" + MainWindow.translatorManager.translatorManagerTitle.titleInput + "</label>");
                ws.WriteLine("<br>");
                ws.WriteLine("<br>");

                // Each half uses a 47% float so the two tables sit side by side with a small gap.
                // The header cells match the body columns: a disabled checkbox, then media,
                // reference, name and ID.
                ws.WriteLine("<div style='float:left; width: 47%;'>");
                ws.WriteLine("<table frame='void' rules='none' style='text-align:left;'>");
                ws.WriteLine("<thead>");
                ws.WriteLine("<tr style='border:0px;'>");
                ws.WriteLine("<th id='header1' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px;'></th>");
                ws.WriteLine("<th id='header1' style='border-bottom:1px solid black; padding:5px; width:50px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.media + "</th>");
                ws.WriteLine("<th id='header2' style='border-bottom:1px solid black; padding:5px; width:80px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.reference + "</th>");
                ws.WriteLine("<th id='header3' style='border-bottom:1px solid black; padding:5px; width:130px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.name + "</th>");
                ws.WriteLine("<th id='header4' style='border-bottom:1px solid black; padding:5px; width:100px; font-size:16px;'>ID</th>");
                ws.WriteLine("</tr>");
                ws.WriteLine("</thead>");
                ws.WriteLine("<tbody style='color:#8A8A8A;'>");

                // `nbRow` is at least half of `nbInput`, rounded up, so every index used here
                // falls inside `listTempsInput`.
                for (int i = 0; i < nbRow; i++)
                {
                    ws.WriteLine("<tr>");
                        ws.WriteLine("<td style='padding:5px; font-size:12px;'><INPUT type='checkbox' disabled='disabled'></td>");
                        ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsInput[i].media + "</td>");
                        ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsInput[i].reference + "</td>");
                        ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsInput[i].name + "</td>");
                        ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsInput[i].id + "</td>");
                    ws.WriteLine("</tr>");
                }

                ws.WriteLine("</tbody>");
                ws.WriteLine("</table>");
                ws.WriteLine("<br>");
                ws.WriteLine("<br>");
                ws.WriteLine("</div>");

                ws.WriteLine("<div style='float:right; width: 47%;'>");
                ws.WriteLine("<table frame='void' rules='none' style='text-align:left;'>");
                ws.WriteLine("<thead>");
                ws.WriteLine("<tr style='border:0px;'>");
                ws.WriteLine("<th id='header1' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px;'></th>");
                ws.WriteLine("<th id='header5' style='border-bottom:1px solid black; padding:5px; width:50px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.media + "</th>");
                ws.WriteLine("<th id='header6' style='border-bottom:1px solid black; padding:5px; width:80px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.reference + "</th>");
                ws.WriteLine("<th id='header7' style='border-bottom:1px solid black; padding:5px; width:130px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.name + "</th>");
                ws.WriteLine("<th id='header8' style='border-bottom:1px solid black; padding:5px; width:100px; font-size:16px;'>ID</th>");
                ws.WriteLine("</tr>");
                ws.WriteLine("</thead>");
                ws.WriteLine("<tbody style='color:#8A8A8A;'>");

                // Continues from where the left table stopped, so each input appears exactly once
                // across the two halves.
                for (int i = (int)nbRow; i < nbInput; i++)
                {
                    ws.WriteLine("<tr>");
                    ws.WriteLine("<td style='padding:5px; font-size:12px;'><INPUT type='checkbox' disabled='disabled'></td>");
                    ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsInput[i].media + "</td>");
                    ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsInput[i].reference + "</td>");
                    ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsInput[i].name + "</td>");
                    ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsInput[i].id + "</td>");
                    ws.WriteLine("</tr>");
                }

                ws.WriteLine("</tbody>");
                ws.WriteLine("</table>");
                ws.WriteLine("<br>");
                ws.WriteLine("<br>");
                ws.WriteLine("</div>");

                ws.WriteLine("<div style='float:left; width: 100%;'>");
                ws.WriteLine("<label id='Output' style='color:black; font-size:24px;'>" + MainWindow.translatorManager.translatorManagerTitle.titleOutput + "</label>");
                ws.WriteLine("<br>");
                ws.WriteLine("<br>");
                ws.WriteLine("</div>");

                ws.WriteLine("<div style='float:left; width: 47%;'>");
                ws.WriteLine("<table frame='void' rules='none' style='text-align:left;'>");
                ws.WriteLine("<thead>");
                ws.WriteLine("<tr style='border:0px;'>");
                ws.WriteLine("<th id='header1' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px;'></th>");
                ws.WriteLine("<th id='header1' style='border-bottom:1px solid black; padding:5px; width:50px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.media + "</th>");
                ws.WriteLine("<th id='header2' style='border-bottom:1px solid black; padding:5px; width:80px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.reference + "</th>");
                ws.WriteLine("<th id='header3' style='border-bottom:1px solid black; padding:5px; width:130px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.name + "</th>");
                ws.WriteLine("<th id='header4' style='border-bottom:1px solid black; padding:5px; width:100px; font-size:16px;'>ID</th>");
                ws.WriteLine("</tr>");
                ws.WriteLine("</thead>");
                ws.WriteLine("<tbody style='color:#8A8A8A;'>");

                for (int i = 0; i < nbRow1; i++)
                {
                    ws.WriteLine("<tr>");
                    ws.WriteLine("<td style='padding:5px; font-size:12px;'><INPUT type='checkbox' disabled='disabled'></td>");
                    ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsOutput[i].media + "</td>");
                    ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsOutput[i].reference + "</td>");
                    ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsOutput[i].name + "</td>");
                    // Output ids equal to the same literal checked for the MAC address are shown
                    // as an empty cell.
                    if (listTempsOutput[i].id != "00:04:74:::")
                    {
                        ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsOutput[i].id + "</td>");
                    }
                    else
                    {
                        ws.WriteLine("<td style='padding:5px; font-size:12px;'> </td>");
                    }
                    ws.WriteLine("</tr>");
                }

                ws.WriteLine("</tbody>");
                ws.WriteLine("</table>");
                ws.WriteLine("</div>");

                ws.WriteLine("<div style='float:right; width: 47%;'>");
                ws.WriteLine("<table frame='void' rules='none' style='text-align:left;'>");
                ws.WriteLine("<thead>");
                ws.WriteLine("<tr style='border:0px;'>");
                ws.WriteLine("<th id='header1' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px;'></th>");
                ws.WriteLine("<th id='header5' style='border-bottom:1px solid black; padding:5px; width:50px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.media + "</th>");
                ws.WriteLine("<th id='header6' style='border-bottom:1px solid black; padding:5px; width:80px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.reference + "</th>");
                ws.WriteLine("<th id='header7' style='border-bottom:1px solid black; padding:5px; width:130px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.name + "</th>");
                ws.WriteLine("<th id='header8' style='border-bottom:1px solid black; padding:5px; width:100px; font-size:16px;'>ID</th>");
                ws.WriteLine("</tr>");
                ws.WriteLine("</thead>");
                ws.WriteLine("<tbody style='color:#8A8A8A;'>");

                for (int i = (int)nbRow1; i < nbOutput; i++)
                {
                    ws.WriteLine("<tr>");
                    ws.WriteLine("<td style='padding:5px; font-size:12px;'><INPUT type='checkbox' disabled='disabled'></td>");
                    ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsOutput[i].media + "</td>");
                    ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsOutput[i].reference + "</td>");
                    ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsOutput[i].name + "</td>");
                    if (listTempsOutput[i].id != "00:04:74:::")
                    {
                        ws.WriteLine("<td style='padding:5px; font-size:12px;'>" + listTempsOutput[i].id + "</td>");
                    }
                    else
                    {
                        ws.WriteLine("<td style='padding:5px; font-size:12px;'> </td>");
                    }
                    ws.WriteLine("</tr>");
                }

                ws.WriteLine("</tbody>");
                ws.WriteLine("</table>");
                ws.WriteLine("<br>");
                ws.WriteLine("<br>");
                ws.WriteLine("</Div>");

                // Thermostat section: it is written only when at least one slave or master
                // thermostat exists. It has a header table, then a second table with one block of
                // rows per thermostat.
                List<AProject.Peripheral> listTempPeripherique = MainWindow.listRoomController.room.peripherals.FindAll(delegate (AProject.Peripheral periph) { return periph.type.IsThermostatSlaveOrMaster(); });
                if (listTempPeripherique.Count != 0)
                {
                    ws.WriteLine("<table frame='void' rules='none' style='text-align:left; width: 100%;'>");
                    ws.WriteLine("<thead>");
                    ws.WriteLine("<tr style='border:0px;'>");
                    ws.WriteLine("<th id='headerInfo1' style='border-bottom:1px solid black; padding:5px; width:250px; font-size:24px;'>" + MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionThermoregulation + "</th>");
                    ws.WriteLine("<th id='headerInfo2' style='border-bottom:1px solid black; padding:5px;'></th>");
                    ws.WriteLine("</tr>");
                    ws.WriteLine("</thead>");
                    ws.WriteLine("<tbody style='color:#8A8A8A;'>");
                    ws.WriteLine("</tbody>");
                    ws.WriteLine("</table>");
                    ws.WriteLine("<br>");
                    ws.WriteLine("<br>");
                    ws.WriteLine("<table frame='void' rules='none' style='text-align:left; width: 100%;'>");
                    ws.WriteLine("<tbody style='color:#8A8A8A;'>");

                    foreach (var peripheral in listTempPeripherique)
                    {
                        string plantType = "";
                        string heatingType = "";
                        string cooligType = "";
                        // A value still equal to the translated "select" entry is shown as blank
                        // rather than as the placeholder choice.
                        if (peripheral.infoThermo.plantType != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            plantType = peripheral.infoThermo.plantType;
                        }
                        if (peripheral.infoThermo.heatingType != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            heatingType = peripheral.infoThermo.heatingType;
                        }
                        if (peripheral.infoThermo.coolingType != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            cooligType = peripheral.infoThermo.coolingType;
                        }


                        ws.WriteLine("<tr>");
                        ws.WriteLine("<td style='padding:5px;'><label id='Thermo' style='border-bottom:1px solid black; font-size:16px; color:black;'>" + peripheral.info + "</label></td>");
                        ws.WriteLine("</tr>");
                        ws.WriteLine("<tr>");
                        ws.WriteLine("<td style='padding:5px;'><b><label id='PlantType' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.plantType + " : </label></b><label id='LabelLocation1' style='font-size:16px; color:#8A8A8A;'> " + plantType + "</label></td>");
                        ws.WriteLine("<td style='padding:5px;'><b><label id='HeatingType' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.heatingType + " : </label></b></b><label id='LabelConfOk' style='font-size:16px; color:#8A8A8A;'> " + heatingType + "</label></td>");
                        ws.WriteLine("</tr>");
                        ws.WriteLine("<tr>");
                        ws.WriteLine("<td style='padding:5px;'><b><label id='CoolingType' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.coolingType + " : </label></b><label id='LabelLocation1' style='font-size:16px; color:#8A8A8A;'> " + cooligType + "</label></td>");
                        ws.WriteLine("</tr>");
                        ws.WriteLine("<tr>");
                        ws.WriteLine("</tr>");
                    }
                    
                    ws.WriteLine("</tbody>");
                    ws.WriteLine("</table>");
                }

                ws.WriteLine("</FONT>");
                ws.WriteLine("</body>");
                ws.WriteLine("</HTML>");

                // Closes the file, which is when the browser or wkhtmltopdf can read the complete
                // report.
                ws.Dispose();

            }
            catch (Exception e)
            {
                // All failures during collection or writing are logged at low priority and nothing
                // is rethrown, so callers check for the file instead.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Moves on to the scenario step after `validationConfig` has run; an exception in either
        /// call is logged and the step is left unchanged.
        /// </summary>
        private void BT_Next_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                MainWindow.listRoomController.menu.stepsForARoom.ScenarioSelected();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Returns to the peripheral step, also running `validationConfig` first, with the same
        /// low-priority logging on failure.
        /// </summary>
        private void BT_Back_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                MainWindow.listRoomController.menu.stepsForARoom.peripheralSelected();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Rebuilds the report with automatic image sizing, converts it to PDF with the bundled
        /// wkhtmltopdf, then opens the PDF. Each external process gets at most about ten seconds
        /// before the code moves on.
        /// </summary>
        private void BT_Print_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With "auto" the image takes its natural size in the PDF instead of the 400 by
                // 200 used on screen. The browser keeps showing its current content until it
                // reloads.
                CreateHtmlFile("auto", "auto");
                // The old PDF is deleted so that opening the path afterwards shows only output
                // from this run.
                string lfiePDF = ApplicationSettings.TempDirPath + "\\ReportWiring.pdf";
                if (File.Exists(lfiePDF))
                {
                    File.Delete(lfiePDF);
                }

                var t = new Process();
                t.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                t.StartInfo.FileName = System.Windows.Forms.Application.StartupPath + "\\Pdf\\wkhtmltopdf.exe";
                // Both paths are quoted because the temp directory path may contain spaces; the
                // converter receives the input HTML first and the output PDF second.
                t.StartInfo.Arguments = "\"" + fileHtml + "\" \"" + lfiePDF + "\"";
                t.Start();

                // Polls `HasExited` while pumping UI messages so the window stays responsive.
                // `Environment.TickCount` is in milliseconds, so the wait stops after about 10000
                // ms even if the converter is still running.
                var start = Environment.TickCount;
                while (!t.HasExited)
                {
                    System.Windows.Forms.Application.DoEvents(); 
                    if (Environment.TickCount > start + 10000)
                    {
                        break;
                    }
                }
                t.Dispose();

                // Starting the PDF path itself hands the file to the system's registered viewer.
                // If the conversion produced no file, this start fails and the catch logs it.
                t = new Process();
                t.StartInfo.FileName = lfiePDF;
                t.Start();

                // Waits up to ten seconds for the launched viewer process, again while pumping
                // messages.
                start = Environment.TickCount;
                while (!t.HasExited)
                {
                    System.Windows.Forms.Application.DoEvents();
                    if (Environment.TickCount > start + 10000)
                    {
                        break;
                    }
                }

                // The warning appears only when the launched process has ended within the wait
                // with exit code 0. A viewer still open after ten seconds skips both the check and
                // the message.
                if (t.HasExited && t.ExitCode == 0)
                { 
                    windowsMessage = new Windows.WD_Message();
                    windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.attention;
                    windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageAttentionNotProgrammeForOpenFile;
                    windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                    windowsMessage.OpenWindow();
                }

                t.Dispose();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }



        /// <summary>
        /// Builds the list used to name an actuator thermostat's "Sn" outputs, where entry n names
        /// output Sn. It takes settings from every plain `Thermostat` peripheral whose actuator id
        /// equals `p.peripheralId`. Actuator entries are repeated once per heating or cooling unit;
        /// pump entries are added once.
        /// </summary>
        public void FindAllOutputHeatingCooling(AProject.Peripheral p, out List<AProject.ActuatorPumpSetting> listTempActPumpSetting)
        {
            // Assigned before the try so the caller always receives a list, which is empty if
            // nothing matches or an exception occurs.
            listTempActPumpSetting = new List<AProject.ActuatorPumpSetting>();
            try
            {
                var nbActHeat = 0;
                var nbActCool = 0;
                // Only peripherals whose type is exactly `Thermostat` are searched; the
                // slave/master types used elsewhere in the report are not.
                List<AProject.Peripheral> listTempPeripherique = MainWindow.listRoomController.room.peripherals.FindAll(delegate (AProject.Peripheral periph) { return periph.type == PeripheralType.Thermostat; });
                foreach (var item in listTempPeripherique)
                {
                    // Matching actuator settings come first and matching pump settings are
                    // appended after them. That order decides which output number each entry lands
                    // on.
                    List<AProject.ActuatorPumpSetting> listTempSel = item.infoThermo.listActuatorSetting.FindAll(delegate (AProject.ActuatorPumpSetting actuatorSetting) { return actuatorSetting.actuatorId == p.peripheralId; });
                    List<AProject.ActuatorPumpSetting> listTemPump = item.infoThermo.listPumpSetting.FindAll(delegate (AProject.ActuatorPumpSetting actuatorSetting) { return actuatorSetting.actuatorId == p.peripheralId; });
                    if(listTemPump.Count > 0)
                    {
                        foreach (var elementPump in listTemPump)
                        {
                            listTempSel.Add(elementPump);
                        }
                    }
                    
                    Windows.Configuration.WD_SettingThermostat setting = new Windows.Configuration.WD_SettingThermostat();
                    // The unit counts come from this thermostat's heating and cooling types, so
                    // they are refreshed for each thermostat in the loop.
                    setting.GetNbUniteByType(item.infoThermo.heatingType , out nbActHeat );
                    setting.GetNbUniteByType(item.infoThermo.coolingType,out nbActCool);
                    // Entries are appended across thermostats in room order. For example, with 2
                    // heating units and a matching heating actuator followed by one named pump,
                    // the list holds the actuator at 0 and 1 and the pump at 2, so output "S2" is
                    // labeled with the pump's function.
                    foreach (var element in listTempSel)
                    {
                        // A pump with an empty function name is left out, which shifts the
                        // positions of any entries after it.
                        if(element.typeActuatorPump == ModeOfUse.Pump && element.nameFunction != "")
                        {
                            AProject.ActuatorPumpSetting actuatorPumpSetting = new AProject.ActuatorPumpSetting();
                            actuatorPumpSetting = element;
                            listTempActPumpSetting.Add(actuatorPumpSetting);
                        }
                        else if(element.typeActuatorPump == ModeOfUse.Actuator && (element.nameFunction == MainWindow.translatorManager.translatorManagerVariables.cooling.name || element.nameFunction == MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name))
                        {
                            // Cooling and heating-and-cooling actuators are repeated by the
                            // cooling unit count. A count of 0 adds nothing.
                            for (int i = 0; i < nbActCool; i++)
                            {
                                AProject.ActuatorPumpSetting actuatorPumpSetting = new AProject.ActuatorPumpSetting();
                                actuatorPumpSetting = element;
                                listTempActPumpSetting.Add(actuatorPumpSetting);
                            }                          
                        }
                        else if (element.typeActuatorPump == ModeOfUse.Actuator && element.nameFunction == MainWindow.translatorManager.translatorManagerVariables.heating.name)
                        {
                            // Heating-only actuators are repeated by the heating unit count.
                            // Settings matching none of these three cases are skipped.
                            for (int i = 0; i < nbActHeat; i++)        
                            {
                                AProject.ActuatorPumpSetting actuatorPumpSetting = new AProject.ActuatorPumpSetting();
                                actuatorPumpSetting = element;
                                listTempActPumpSetting.Add(actuatorPumpSetting);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are logged at low priority; entries added before the failure stay in the
                // returned list.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            
        }
    }
}
