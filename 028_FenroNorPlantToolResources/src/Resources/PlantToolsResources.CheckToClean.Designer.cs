#pragma warning disable 1591

namespace FenroNor.PlantToolResources.Resources {
  
  
  /// <summary>
  ///    Eine stark typisierte Ressourcenklasse zum Suchen von übersetzten Zeichenfolgen usw.
  /// </summary>
  // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
  // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
  // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die ".ResX"-Datei und führen dann ResGen
  // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class PlantToolsResources {

        public static string CheckOut_Progress_Header_Single => ResourceManager.GetString("CheckOut_Progress_Header_Single", resourceCulture);
        
        public static string CheckOutByYou => ResourceManager.GetString("CheckOutByYou", resourceCulture);
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap CheckOutComment => ((System.Drawing.Bitmap)(ResourceManager.GetObject("CheckOutComment", resourceCulture)));
        
        public static string CheckUpdateCanceled => ResourceManager.GetString("CheckUpdateCanceled", resourceCulture);
        
        public static string CheckUpdateError => ResourceManager.GetString("CheckUpdateError", resourceCulture);
        
        public static string CheckUpdateErrorWithDetails => ResourceManager.GetString("CheckUpdateErrorWithDetails", resourceCulture);
        
        public static string CirclesText => ResourceManager.GetString("CirclesText", resourceCulture);
        
        public static string ClashDetection_Header_Layer => ResourceManager.GetString("ClashDetection_Header_Layer", resourceCulture);
        
        public static string ClashDetection_Header_Object => ResourceManager.GetString("ClashDetection_Header_Object", resourceCulture);
        
        public static string ClashDetection_Header_X => ResourceManager.GetString("ClashDetection_Header_X", resourceCulture);
        
        public static string ClashDetection_Header_Y => ResourceManager.GetString("ClashDetection_Header_Y", resourceCulture);
        
        public static string ClashDetection_Header_Z => ResourceManager.GetString("ClashDetection_Header_Z", resourceCulture);
        
        public static string ClashDetection_IntersectionPoint => ResourceManager.GetString("ClashDetection_IntersectionPoint", resourceCulture);
        
        public static string ClashDetection_Object1 => ResourceManager.GetString("ClashDetection_Object1", resourceCulture);
        
        public static string ClashDetection_Object2 => ResourceManager.GetString("ClashDetection_Object2", resourceCulture);
        
        public static string Class_Property_spec_name_Wizard => ResourceManager.GetString("Class_Property_spec_name_Wizard", resourceCulture);
        
        public static string ClassAnnoPage_AnnoStyleHeaderText => ResourceManager.GetString("ClassAnnoPage_AnnoStyleHeaderText", resourceCulture);
        
        public static string ClassAnnoPage_ClassFilter => ResourceManager.GetString("ClassAnnoPage_ClassFilter", resourceCulture);
        
        public static string ClassAnnoPage_ClassNameColumn => ResourceManager.GetString("ClassAnnoPage_ClassNameColumn", resourceCulture);
        
        public static string ClassAnnoPage_Description => ResourceManager.GetString("ClassAnnoPage_Description", resourceCulture);
        
        public static string ClassAnnoPage_GapHeaderText => ResourceManager.GetString("ClassAnnoPage_GapHeaderText", resourceCulture);
        
        public static string ClassAnnoPage_OffsetHeaderText => ResourceManager.GetString("ClassAnnoPage_OffsetHeaderText", resourceCulture);
        
        public static string ClassAnnoPage_OrderByL1HeaderText => ResourceManager.GetString("ClassAnnoPage_OrderByL1HeaderText", resourceCulture);
        
        public static string ClassAnnoPage_OrderByL2HeaderText => ResourceManager.GetString("ClassAnnoPage_OrderByL2HeaderText", resourceCulture);
        
        public static string ClassAnnoPage_ReverseLevel1 => ResourceManager.GetString("ClassAnnoPage_ReverseLevel1", resourceCulture);
        
        public static string ClassAnnoPage_ReverseLevel2 => ResourceManager.GetString("ClassAnnoPage_ReverseLevel2", resourceCulture);
        
        public static string ClassAnnoPage_Title => ResourceManager.GetString("ClassAnnoPage_Title", resourceCulture);
        
        public static string ClassColon => ResourceManager.GetString("ClassColon", resourceCulture);
        
        public static string ClassDefinitionColumnNotFound => ResourceManager.GetString("ClassDefinitionColumnNotFound", resourceCulture);
        
        public static string ClassDefinitionNotFound => ResourceManager.GetString("ClassDefinitionNotFound", resourceCulture);
        
        public static string ClassesColon => ResourceManager.GetString("ClassesColon", resourceCulture);
        
        public static string ClassesText => ResourceManager.GetString("ClassesText", resourceCulture);
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Blower => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Blower", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Centrifuge => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Centrifuge", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Column => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Column", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Compressor => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Compressor", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Conveyor => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Conveyor", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Crusher => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Crusher", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Cyclone => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Cyclone", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Dryer => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Dryer", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Equipment => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Equipment", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Filter => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Filter", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Furnace => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Furnace", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_GlobalEquipment => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_GlobalEquipment", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Heater => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Heater", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_HeatExchanger => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_HeatExchanger", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_MechanicalDriver => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_MechanicalDriver", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_MiscellaneousEquipment => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_MiscellaneousEquipment", resourceCulture)));

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_MixingEquipment => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_MixingEquipment", resourceCulture)));

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Motor => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Motor", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Pump => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Pump", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Scrubber => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Scrubber", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Strainer => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Strainer", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Tank => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Tank", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_UndefinedEquipment => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_UndefinedEquipment", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_E_Vessel => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_E_Vessel", resourceCulture)));

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_BackingRing => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_BackingRing", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_BoltSet => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_BoltSet", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_Buttweld => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_Buttweld", resourceCulture)));

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_Clamp => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_Clamp", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_Collar => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_Collar", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_FusionWeld => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_FusionWeld", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_Gasket => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_Gasket", resourceCulture)));

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_Gland => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_Gland", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_Glue => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_Glue", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_ReinforcementRing => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_ReinforcementRing", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_SlipOn => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_SlipOn", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_Socketweld => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_Socketweld", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_StubEnd => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_StubEnd", resourceCulture)));

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_TapWald => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_TapWald", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_Thread => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_Thread", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_F_Universal => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_F_Universal", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_NotAvailable => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_NotAvailable", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_ACP => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_ACP", resourceCulture)));

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Adapter => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Adapter", resourceCulture)));
      
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_BleedRing => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_BleedRing", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_BlindDisk => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_BlindDisk", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_BlindFlange => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_BlindFlange", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Cap => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Cap", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Coupling => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Coupling", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Cross => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Cross", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Crossover => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Crossover", resourceCulture)));
       
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Elbow => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Elbow", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_ElbowSideOutlet => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_ElbowSideOutlet", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Flange => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Flange", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_InlineInstrument => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_InlineInstrument", resourceCulture)));

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Instrument => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Instrument", resourceCulture)));
 
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Lateral => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Lateral", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Nipple => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Nipple", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Nozzle => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Nozzle", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Olet => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Olet", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_OrificePlate => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_OrificePlate", resourceCulture)));

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Pipe => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Pipe", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_PipeBend => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_PipeBend", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Plug => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Plug", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Reducer => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Reducer", resourceCulture)));

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_SingleBranchFitting => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_SingleBranchFitting", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Sleeve => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Sleeve", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_SpacerDisk => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_SpacerDisk", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_SpectacleBlind => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_SpectacleBlind", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Strainer => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Strainer", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Support => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Support", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Swage => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Swage", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Tee => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Tee", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_TeeCrossover => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_TeeCrossover", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_TeeSideOutlet => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_TeeSideOutlet", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Valve => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Valve", resourceCulture)));
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_P_Wye => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_P_Wye", resourceCulture)));

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_PID_ControlValve => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_PID_ControlValve", resourceCulture)));

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_PID_GeneralInstrumentSymbols => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_PID_GeneralInstrumentSymbols", resourceCulture)));

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_PID_HandValves => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_PID_HandValves", resourceCulture)));
 
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_PID_InlineInstruments => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_PID_InlineInstruments", resourceCulture)));

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_PID_PipingFittings => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_PID_PipingFittings", resourceCulture)));
 
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_PID_PipingSpecialtyItems => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_PID_PipingSpecialtyItems", resourceCulture)));
 
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_PID_Reducers => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_PID_Reducers", resourceCulture)));
 
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_PID_ReliefValves => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_PID_ReliefValves", resourceCulture)));
 
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_PipeLineGroup => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_PipeLineGroup", resourceCulture)));
        

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap ähnlich wie (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ClassImage_PipeLineSegment => ((System.Drawing.Bitmap)(ResourceManager.GetObject("ClassImage_PipeLineSegment", resourceCulture)));
        
        public static string ClassInUse => ResourceManager.GetString("ClassInUse", resourceCulture);
        
        public static string ClassMissing => ResourceManager.GetString("ClassMissing", resourceCulture);
        
        public static string ClassName => ResourceManager.GetString("ClassName", resourceCulture);
        
        public static string ClassPage_Description => ResourceManager.GetString("ClassPage_Description", resourceCulture);
        
        public static string ClassPage_P3DClasses => ResourceManager.GetString("ClassPage_P3DClasses", resourceCulture);
        
        public static string ClassPage_PIDClasses => ResourceManager.GetString("ClassPage_PIDClasses", resourceCulture);
        
        public static string ClassPage_SelectedClass => ResourceManager.GetString("ClassPage_SelectedClass", resourceCulture);
        
        public static string ClassPage_Title => ResourceManager.GetString("ClassPage_Title", resourceCulture);
        
        public static string ClassProcessingMessage => ResourceManager.GetString("ClassProcessingMessage", resourceCulture);
        
        public static string ClassProperty => ResourceManager.GetString("ClassProperty", resourceCulture);
        
        public static string ClassPropertyMissing => ResourceManager.GetString("ClassPropertyMissing", resourceCulture);
        
        public static string ClassSelectionAndOrdering => ResourceManager.GetString("ClassSelectionAndOrdering", resourceCulture);
        
        public static string ClassSelectionForm_SelectClass => ResourceManager.GetString("ClassSelectionForm_SelectClass", resourceCulture);
        
        public static string ClassSelectionForm_SelectedClass => ResourceManager.GetString("ClassSelectionForm_SelectedClass", resourceCulture);
        
        public static string ClassType_P3DClasses => ResourceManager.GetString("ClassType_P3DClasses", resourceCulture);
        
        public static string ClassType_PIDClasses => ResourceManager.GetString("ClassType_PIDClasses", resourceCulture);
        
        public static string ClassWizardPage_ClassExists_Content0 => ResourceManager.GetString("ClassWizardPage_ClassExists_Content0", resourceCulture);
        
        public static string ClassWizardPage_ClassExists_Content1 => ResourceManager.GetString("ClassWizardPage_ClassExists_Content1", resourceCulture);
        
        public static string ClassWizardPage_ClassExists_MainInstruction => ResourceManager.GetString("ClassWizardPage_ClassExists_MainInstruction", resourceCulture);
        
        public static string ClassWizardPage_ClassFilter_ErrorMessage_Header => ResourceManager.GetString("ClassWizardPage_ClassFilter_ErrorMessage_Header", resourceCulture);
        
        public static string ClassWizardPage_ClassFilter_ErrorMessage_NoBooleanResult => ResourceManager.GetString("ClassWizardPage_ClassFilter_ErrorMessage_NoBooleanResult", resourceCulture);
        
        public static string ClassWizardPage_ClassFilter_Tooltip => ResourceManager.GetString("ClassWizardPage_ClassFilter_Tooltip", resourceCulture);
        
        public static string ClassWizardPage_GlobalFilter_Clear_Tooltip => ResourceManager.GetString("ClassWizardPage_GlobalFilter_Clear_Tooltip", resourceCulture);
        
        public static string ClassWizardPage_GlobalFilter_ErrorMessage_Header => ResourceManager.GetString("ClassWizardPage_GlobalFilter_ErrorMessage_Header", resourceCulture);
        
        public static string ClassWizardPage_GlobalFilter_ErrorMessage_NoBooleanResult => ResourceManager.GetString("ClassWizardPage_GlobalFilter_ErrorMessage_NoBooleanResult", resourceCulture);
        
        public static string ClassWizardPage_GlobalFilter_Label => ResourceManager.GetString("ClassWizardPage_GlobalFilter_Label", resourceCulture);

        public static string ClassWizardPage_MoveBottomClassBtn_ToolTip => ResourceManager.GetString("ClassWizardPage_MoveBottomClassBtn_ToolTip", resourceCulture);
        
        public static string ClassWizardPage_MoveDownClassBtn_ToolTip => ResourceManager.GetString("ClassWizardPage_MoveDownClassBtn_ToolTip", resourceCulture);
        
        public static string ClassWizardPage_MoveTopClassBtn_ToolTip => ResourceManager.GetString("ClassWizardPage_MoveTopClassBtn_ToolTip", resourceCulture);
        
        public static string ClassWizardPage_MoveUpClassBtn_ToolTip => ResourceManager.GetString("ClassWizardPage_MoveUpClassBtn_ToolTip", resourceCulture);

        public static string ClassWizardPage_ParentClassExists_Content0 => ResourceManager.GetString("ClassWizardPage_ParentClassExists_Content0", resourceCulture);
        
        public static string ClassWizardPage_ParentClassExists_Content1 => ResourceManager.GetString("ClassWizardPage_ParentClassExists_Content1", resourceCulture);
        
        public static string ClassWizardPage_ParentClassExists_MainInstruction => ResourceManager.GetString("ClassWizardPage_ParentClassExists_MainInstruction", resourceCulture);
        
        public static string ClassWizardPage_SelectClassToAdd_Content0 => ResourceManager.GetString("ClassWizardPage_SelectClassToAdd_Content0", resourceCulture);
        
        public static string ClassWizardPage_SelectClassToAdd_MainInstruction => ResourceManager.GetString("ClassWizardPage_SelectClassToAdd_MainInstruction", resourceCulture);
        
        public static string ClassWizardPage_SelectRowToRemove_Content0 => ResourceManager.GetString("ClassWizardPage_SelectRowToRemove_Content0", resourceCulture);
        
        public static string ClassWizardPage_SelectRowToRemove_MainInstruction => ResourceManager.GetString("ClassWizardPage_SelectRowToRemove_MainInstruction", resourceCulture);

        public static string CleanRevisionsTable_TaskDialog_Header => ResourceManager.GetString("CleanRevisionsTable_TaskDialog_Header", resourceCulture);
        
        public static string CleanRevisionsTable_TaskDialog_Task_Cancel => ResourceManager.GetString("CleanRevisionsTable_TaskDialog_Task_Cancel", resourceCulture);
        
        public static string CleanRevisionsTable_TaskDialog_Task_Content => ResourceManager.GetString("CleanRevisionsTable_TaskDialog_Task_Content", resourceCulture);
        
        public static string CleanRevisionsTable_TaskDialog_Task_Content_NotFound_MultiEndSeperator => ResourceManager.GetString("CleanRevisionsTable_TaskDialog_Task_Content_NotFound_MultiEndSeperator", resourceCulture);
        
        public static string CleanRevisionsTable_TaskDialog_Task_Content_NotFoundKeyMultiple => ResourceManager.GetString("CleanRevisionsTable_TaskDialog_Task_Content_NotFoundKeyMultiple", resourceCulture);

        public static string CleanRevisionsTable_TaskDialog_Task_Content_NotFoundKeySingle => ResourceManager.GetString("CleanRevisionsTable_TaskDialog_Task_Content_NotFoundKeySingle", resourceCulture);
    }
}
#pragma warning restore 1591
