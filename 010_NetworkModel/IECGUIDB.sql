-- Parts database of the configuration tool (IECGUIDB.sdf), as SQL.
-- The product shipped a SQL Server Compact file; here the build turns this script into bin/IECGUIDB.sdf with SQLite:
--     sqlite3 bin/IECGUIDB.sdf < 010_NetworkModel/IECGUIDB.sql
-- and the System.Data.SqlServerCe stand-in (stubs/SqlServerCe) opens that file.
--
-- Readers (every statement is prepared when its factory is built, so each must compile against this schema):
--   010 PartFactory (Parts, PartLang, DeviceTypes, SupportedDeviceTypes), ParameterFactory and RangeFactory
--   (PartProperties, Properties, Help, PropName, PropNameLang, PropertyXmlStorage, RangeTypes), ChoiceFactory
--   (PropertyValues, PropertyValuesLang), SwitchFactory/DigitFactory (SwitchDigit*), RmiFactory (RMIMethod*),
--   UserUnitFactory (UnitConversion*), LedFactory (PartLED, PartLEDLang), IoFactory (PartIO, PartIOPosition);
--   002 PartIoGroupsVariableFactory (PartIO.TotalDigital*Bytes).
--
-- Conventions the readers rely on:
--   * Text columns compare without regard to case (COLLATE NOCASE), as SQL Server Compact does.
--   * Language rows are 'en'; every *Lang table is read for the caller's language.
--   * Properties.CtrlType is a ControlType name (ComboBox, Form, Textbox, IpAddressUserControl, NotSpecified).
--   * Properties.DataType is byte, double or char (DeviceValueFactory); "int" is not used (ComboSelectionDeviceValue
--     cannot take its own default). A property with a SwitchId is a switch: its DefaultValue is hex.
--   * A three-character PropNum is a drive parameter (Pn, hex); its PropSize is in bits (32 = uint32, else uint16).
--   * PropertyValues.ValueIndex and SwitchDigitChoice.ChoiceIndex count 0..n-1; SwitchDigit.DigitId is 0..3.
--   * PartLED rows fill a full grid: LedRow and LedColumn count from 1. Every part has LEDs (Part.LedEnumerator needs them).
--   * PartIO.InputsPerBlock/OutputsPerBlock are > 0. UnitConversionLang.ControlValue is unique per unit type and language.
--   * RMIMethod.ReturnType and RMIMethodParam.DataType are .NET type names; RMIMethodParam.ValueObject names a type of
--     Ixbeza.IEC61131.NetworkModel.
--   * SupportedDeviceTypes.NodeId is the id of the tree node that takes parts of that device type as children
--     (PartFactory.GetPartsBySupportingNode); controllers are asked for with node id -1 and need no row:
--       1 = MECHATROLINK network (servos, IO nodes, virtual axes), 2 = option slot (modules, counters), 3 = TCP/IP settings (009 BasicUserDataFileWriter; no children),
--       4 = EtherNet/IP network, 5 = Modbus TCP network.
--
-- Parts shipped:
--   MP2300S        Controller          processor type (firmware model, property 2010) MP2300Siec, PLC type MP2000_Series
--   SGDV-1R6A11A   MechatrolinkServo   servo axis on the MECHATROLINK network
--   LIO-01         Module              16 in / 16 out IO module in an option slot
--   EIP-GENERIC    EIPDevice           generic EtherNet/IP adapter
--   MBTCP-GENERIC  ModBusTCP           generic Modbus TCP server
--   VIRTUAL-AXIS   VirtualAxis         axis without a drive (axis.xml axis[virtualAxis])
--   COUNTER        Counter             external encoder on a module's slot (axis.xml axis[lioExtEncoder])

PRAGMA foreign_keys = ON;
BEGIN TRANSACTION;

-- ---------------------------------------------------------------- schema

-- Parts catalogue (PartFactory)
CREATE TABLE DeviceTypes (DeviceType NVARCHAR(50) COLLATE NOCASE PRIMARY KEY);
CREATE TABLE Parts (PartNum NVARCHAR(50) COLLATE NOCASE PRIMARY KEY,
  DeviceType NVARCHAR(50) COLLATE NOCASE NOT NULL REFERENCES DeviceTypes(DeviceType),
  Manufacturer NVARCHAR(100) COLLATE NOCASE, MinFirmwareVersion NVARCHAR(20) COLLATE NOCASE, ReleasedProduct BIT NOT NULL DEFAULT 1);
CREATE TABLE PartLang (PartNum NVARCHAR(50) COLLATE NOCASE REFERENCES Parts(PartNum), LanguageCode NVARCHAR(10) COLLATE NOCASE,
  PartName NVARCHAR(100) COLLATE NOCASE, PartDesc NVARCHAR(255) COLLATE NOCASE, PRIMARY KEY (PartNum, LanguageCode));
CREATE TABLE SupportedDeviceTypes (NodeId INT, DeviceType NVARCHAR(50) COLLATE NOCASE REFERENCES DeviceTypes(DeviceType),
  PRIMARY KEY (NodeId, DeviceType));

-- Properties / parameters (ParameterFactory, RangeFactory, ChoiceFactory)
CREATE TABLE Help (HelpId INT PRIMARY KEY, Help NVARCHAR(4000) COLLATE NOCASE);
CREATE TABLE PropName (PropNameId INT PRIMARY KEY);
CREATE TABLE PropNameLang (PropNameId INT REFERENCES PropName(PropNameId), LanguageCode NVARCHAR(10) COLLATE NOCASE,
  PropName NVARCHAR(100) COLLATE NOCASE, PropDesc NVARCHAR(255) COLLATE NOCASE, PRIMARY KEY (PropNameId, LanguageCode));
CREATE TABLE RangeTypes (RangeType INT PRIMARY KEY, MinValue NVARCHAR(30) COLLATE NOCASE, MaxValue NVARCHAR(30) COLLATE NOCASE,
  Description NVARCHAR(255) COLLATE NOCASE, ConvertToUserUnits BIT NOT NULL DEFAULT 0);
CREATE TABLE Properties (PropNum NVARCHAR(50) COLLATE NOCASE PRIMARY KEY, PropNameId INT REFERENCES PropName(PropNameId),
  HelpId INT REFERENCES Help(HelpId), PropSize INT, CtrlType NVARCHAR(30) COLLATE NOCASE NOT NULL
    CHECK (CtrlType IN ('ComboBox','Form','Textbox','IpAddressUserControl','NotSpecified')),
  PowerCycleRequired BIT NOT NULL DEFAULT 0, ReqReadUserLvl INT NOT NULL DEFAULT 0, ReqWriteUserLvl INT NOT NULL DEFAULT 0,
  MinFirmwareLvl NVARCHAR(20) COLLATE NOCASE, SwitchId INT, DataType NVARCHAR(20) COLLATE NOCASE,
  RmiGetMethod NVARCHAR(100) COLLATE NOCASE, RmiSetPermanentMethod NVARCHAR(100) COLLATE NOCASE,
  RmiSetTemporaryMethod NVARCHAR(100) COLLATE NOCASE);
CREATE TABLE PartProperties (PartNum NVARCHAR(50) COLLATE NOCASE REFERENCES Parts(PartNum),
  PropNum NVARCHAR(50) COLLATE NOCASE REFERENCES Properties(PropNum), DefaultValue NVARCHAR(100) COLLATE NOCASE,
  UnitType INT NOT NULL DEFAULT 0, ValueRequired BIT NOT NULL DEFAULT 0, ValueRequiredMask INT NOT NULL DEFAULT 0,
  RangeType INT NOT NULL DEFAULT 0, PRIMARY KEY (PartNum, PropNum));
CREATE TABLE PropertyXmlStorage (PartNum NVARCHAR(50) COLLATE NOCASE, PropNum NVARCHAR(50) COLLATE NOCASE,
  XmlFile NVARCHAR(255) COLLATE NOCASE, XPath NVARCHAR(255) COLLATE NOCASE, PRIMARY KEY (PartNum, PropNum),
  FOREIGN KEY (PartNum, PropNum) REFERENCES PartProperties(PartNum, PropNum));
CREATE TABLE PropertyValues (PropNum NVARCHAR(50) COLLATE NOCASE REFERENCES Properties(PropNum), ValueIndex INT NOT NULL,
  PossibleValue NVARCHAR(50) COLLATE NOCASE, ControlPropNum NVARCHAR(50) COLLATE NOCASE NOT NULL DEFAULT '-1',
  ControlValue NVARCHAR(50) COLLATE NOCASE NOT NULL DEFAULT '-1', PRIMARY KEY (PropNum, PossibleValue));
CREATE TABLE PropertyValuesLang (PropNum NVARCHAR(50) COLLATE NOCASE, PossibleValue NVARCHAR(50) COLLATE NOCASE,
  LanguageCode NVARCHAR(10) COLLATE NOCASE, DisplayText NVARCHAR(100) COLLATE NOCASE, PRIMARY KEY (PropNum, PossibleValue, LanguageCode),
  FOREIGN KEY (PropNum, PossibleValue) REFERENCES PropertyValues(PropNum, PossibleValue));

-- Switches (SwitchFactory, DigitFactory)
CREATE TABLE SwitchDigit (SwitchId INT, DigitId INT CHECK (DigitId BETWEEN 0 AND 3), StartBit INT, DigLength INT,
  ReqReadUserLvl INT NOT NULL DEFAULT 0, ReqWriteUserLvl INT NOT NULL DEFAULT 0, PRIMARY KEY (SwitchId, DigitId));
CREATE TABLE SwitchDigitLang (SwitchId INT, DigitId INT, LanguageCode NVARCHAR(10) COLLATE NOCASE, DigitName NVARCHAR(100) COLLATE NOCASE,
  DigitDesc NVARCHAR(255) COLLATE NOCASE, PRIMARY KEY (SwitchId, DigitId, LanguageCode),
  FOREIGN KEY (SwitchId, DigitId) REFERENCES SwitchDigit(SwitchId, DigitId));
CREATE TABLE SwitchDigitChoice (SwitchId INT, DigitId INT, ChoiceIndex INT, DigitValue SMALLINT, PRIMARY KEY (SwitchId, DigitId, ChoiceIndex),
  FOREIGN KEY (SwitchId, DigitId) REFERENCES SwitchDigit(SwitchId, DigitId));
CREATE TABLE SwitchDigitChoiceLang (SwitchId INT, DigitId INT, ChoiceIndex INT, LanguageCode NVARCHAR(10) COLLATE NOCASE,
  DisplayText NVARCHAR(100) COLLATE NOCASE, PRIMARY KEY (SwitchId, DigitId, ChoiceIndex, LanguageCode),
  FOREIGN KEY (SwitchId, DigitId, ChoiceIndex) REFERENCES SwitchDigitChoice(SwitchId, DigitId, ChoiceIndex));

-- RMI metadata (RmiFactory)
CREATE TABLE RMIMethod (FullyQualifiedName NVARCHAR(100) COLLATE NOCASE PRIMARY KEY, ReturnType NVARCHAR(100) COLLATE NOCASE NOT NULL);
CREATE TABLE RMIMethodParam (FullyQualifiedName NVARCHAR(100) COLLATE NOCASE REFERENCES RMIMethod(FullyQualifiedName), ParamIndex INT,
  ParamName NVARCHAR(50) COLLATE NOCASE NOT NULL, DataType NVARCHAR(100) COLLATE NOCASE NOT NULL, ParamSize INT,
  ValueObject NVARCHAR(100) COLLATE NOCASE NOT NULL, ValueField NVARCHAR(50) COLLATE NOCASE NOT NULL, PRIMARY KEY (FullyQualifiedName, ParamIndex));

-- Units (UserUnitFactory); the language column is only in UnitConversionLang (the query names it unqualified)
CREATE TABLE UnitConversion (UnitType INT PRIMARY KEY, ConversionFactor FLOAT NOT NULL DEFAULT 1, Resolution INT NOT NULL DEFAULT 0);
CREATE TABLE UnitConversionLang (UnitType INT REFERENCES UnitConversion(UnitType), LanguageCode NVARCHAR(10) COLLATE NOCASE,
  ControlPropNum NVARCHAR(50) COLLATE NOCASE NOT NULL DEFAULT '-1', ControlValue NVARCHAR(50) COLLATE NOCASE NOT NULL,
  DisplayText NVARCHAR(100) COLLATE NOCASE, PRIMARY KEY (UnitType, LanguageCode, ControlValue));

-- LEDs (LedFactory)
CREATE TABLE PartLED (PartNum NVARCHAR(50) COLLATE NOCASE REFERENCES Parts(PartNum), LEDName NVARCHAR(50) COLLATE NOCASE,
  RedLight BIT NOT NULL DEFAULT 0, LedRow INT NOT NULL CHECK (LedRow >= 1), LedColumn INT NOT NULL CHECK (LedColumn >= 1), Mask SMALLINT,
  PRIMARY KEY (PartNum, LEDName), UNIQUE (PartNum, LedRow, LedColumn));
CREATE TABLE PartLEDLang (PartNum NVARCHAR(50) COLLATE NOCASE, LEDName NVARCHAR(50) COLLATE NOCASE, LanguageCode NVARCHAR(10) COLLATE NOCASE,
  LEDDesc NVARCHAR(255) COLLATE NOCASE, PRIMARY KEY (PartNum, LEDName, LanguageCode),
  FOREIGN KEY (PartNum, LEDName) REFERENCES PartLED(PartNum, LEDName));

-- IO (IoFactory; TotalDigital*Bytes are read by 002 PartIoGroupsVariableFactory)
CREATE TABLE PartIO (PartNum NVARCHAR(50) COLLATE NOCASE PRIMARY KEY REFERENCES Parts(PartNum),
  DigitalInputs INT NOT NULL DEFAULT 0, DigitalOutputs INT NOT NULL DEFAULT 0, AnalogInputs INT NOT NULL DEFAULT 0,
  AnalogOutputs INT NOT NULL DEFAULT 0, InputsPerBlock INT NOT NULL CHECK (InputsPerBlock > 0),
  OutputsPerBlock INT NOT NULL CHECK (OutputsPerBlock > 0), ConfiguredInBlocks INT NOT NULL DEFAULT 0,
  ConfiguredOutBlocks INT NOT NULL DEFAULT 0, MapAllBits BIT NOT NULL DEFAULT 0,
  TotalDigitalInBytes INT NOT NULL DEFAULT 0, TotalDigitalOutBytes INT NOT NULL DEFAULT 0);
CREATE TABLE PartIOPosition (PartNum NVARCHAR(50) COLLATE NOCASE REFERENCES PartIO(PartNum), Input BIT NOT NULL, WordIndex INT NOT NULL,
  Position INT NOT NULL CHECK (Position BETWEEN 0 AND 15), VarName NVARCHAR(50) COLLATE NOCASE, VarDesc NVARCHAR(255) COLLATE NOCASE,
  PRIMARY KEY (PartNum, Input, WordIndex, Position));

-- ---------------------------------------------------------------- device types and parts

INSERT INTO DeviceTypes (DeviceType) VALUES
  ('Controller'), ('Module'), ('MechatrolinkServo'), ('MechatrolinkIO'), ('EIPDevice'), ('ModBusTCP'), ('VirtualAxis'), ('Counter');

INSERT INTO SupportedDeviceTypes (NodeId, DeviceType) VALUES
  (1, 'MechatrolinkServo'), (1, 'MechatrolinkIO'), (2, 'Module'), (4, 'EIPDevice'), (5, 'ModBusTCP'), (1, 'VirtualAxis'), (2, 'Counter');

INSERT INTO Parts (PartNum, DeviceType, Manufacturer, MinFirmwareVersion, ReleasedProduct) VALUES
  ('MP2300S',       'Controller',        'Ixbeza',  '1.0.4.5', 1),
  ('SGDV-1R6A11A',  'MechatrolinkServo', 'Ixbeza',  '',        1),
  ('LIO-01',        'Module',            'Ixbeza',  '',        1),
  ('EIP-GENERIC',   'EIPDevice',         'Generic', '',        1),
  ('MBTCP-GENERIC', 'ModBusTCP',         'Generic', '',        1),
  ('VIRTUAL-AXIS',  'VirtualAxis',       'Ixbeza',  '',        1),
  ('COUNTER',       'Counter',           'Ixbeza',  '',        1);

INSERT INTO PartLang (PartNum, LanguageCode, PartName, PartDesc) VALUES
  ('MP2300S',       'en', 'MP2300S',               'Machine controller, IEC 61131-3 runtime, built-in MECHATROLINK-II and Ethernet'),
  ('SGDV-1R6A11A',  'en', 'SGDV-1R6A11A',          'Servo amplifier 200 W, MECHATROLINK-II'),
  ('LIO-01',        'en', 'LIO-01',                'IO module, 16 digital inputs, 16 digital outputs'),
  ('EIP-GENERIC',   'en', 'Generic EtherNet/IP',   'EtherNet/IP adapter with user-defined assemblies'),
  ('MBTCP-GENERIC', 'en', 'Generic Modbus TCP',    'Modbus TCP server with user-defined data blocks'),
  ('VIRTUAL-AXIS',  'en', 'Virtual axis',          'Axis without a drive, computed by the controller'),
  ('COUNTER',       'en', 'Counter',               'External encoder input of an option module');

-- ---------------------------------------------------------------- properties

INSERT INTO Help (HelpId, Help) VALUES
  (1,  'IP address of the device.'),
  (2,  'Subnet mask of the controller''s Ethernet port.'),
  (3,  'Default gateway of the controller''s Ethernet port.'),
  (4,  'Host name of the controller on the network.'),
  (5,  'Controller firmware model; it names the processor type of the project.'),
  (6,  'Controller firmware version.'),
  (7,  'Model of the controller''s MECHATROLINK interface.'),
  (8,  'Hardware profile of the controller.'),
  (9,  'Model of the controller''s CPU.'),
  (10, 'Load type: linear, or rotary with a machine cycle.'),
  (11, 'User units per load revolution.'),
  (12, 'Name of the axis in the application.'),
  (13, 'Units in which positions are shown.'),
  (14, 'Output side of the gear ratio.'),
  (15, 'MECHATROLINK station address of the servo.'),
  (16, 'Model of the servo amplifier.'),
  (17, 'Firmware version of the servo amplifier.'),
  (18, 'Model of the servo motor.'),
  (19, 'MECHATROLINK network the servo is connected to.'),
  (20, 'Logical axis number.'),
  (21, 'Machine cycle of a rotary load, in user units.'),
  (22, 'Input side of the gear ratio.'),
  (23, 'Encoder pulses per motor revolution.'),
  (24, 'Motor type: rotary or linear.'),
  (25, 'Reverse software position limit, in user units.'),
  (26, 'Forward software position limit, in user units.'),
  (27, 'Enables the moving average filter on the position reference.'),
  (28, 'Time constant of the moving average filter, in ms.'),
  (29, 'Enables velocity feed forward.'),
  (30, 'Acceleration filter value of the velocity feed forward.'),
  (31, 'Pn000: basic function selection switch 0 (changes take effect after a power cycle).'),
  (32, 'Pn100: speed loop gain, in 0.1 Hz.'),
  (33, 'Input filter time of the module''s digital inputs.');

INSERT INTO PropName (PropNameId) VALUES
  (1),(2),(3),(4),(5),(6),(7),(8),(9),(10),(11),(12),(13),(14),(15),(16),(17),(18),(19),(20),(21),(22),(23),(24),(25),(26),
  (27),(28),(29),(30),(31),(32),(33);

INSERT INTO PropNameLang (PropNameId, LanguageCode, PropName, PropDesc) VALUES
  (1,  'en', 'IP address',               'IP address'),
  (2,  'en', 'Subnet mask',              'Subnet mask'),
  (3,  'en', 'Default gateway',          'Default gateway'),
  (4,  'en', 'Host name',                'Host name'),
  (5,  'en', 'Firmware model',           'Controller firmware model'),
  (6,  'en', 'Firmware version',         'Controller firmware version'),
  (7,  'en', 'ServoNet model',           'MECHATROLINK interface model'),
  (8,  'en', 'Hardware profile',         'Hardware profile model'),
  (9,  'en', 'CPU model',                'CPU model'),
  (10, 'en', 'Load type',                'Load type'),
  (11, 'en', 'Feed constant',            'User units per load revolution'),
  (12, 'en', 'Axis name',                'Axis name'),
  (13, 'en', 'User units',               'Position units'),
  (14, 'en', 'Output ratio',             'Gear ratio, load side'),
  (15, 'en', 'Node number',              'MECHATROLINK station address'),
  (16, 'en', 'Amplifier model',          'Servo amplifier model'),
  (17, 'en', 'Amplifier version',        'Servo amplifier firmware version'),
  (18, 'en', 'Motor model',              'Servo motor model'),
  (19, 'en', 'Network number',           'MECHATROLINK network number'),
  (20, 'en', 'Axis number',              'Logical axis number'),
  (21, 'en', 'Machine cycle',            'Machine cycle of a rotary load'),
  (22, 'en', 'Input ratio',              'Gear ratio, motor side'),
  (23, 'en', 'Encoder resolution',       'Encoder pulses per revolution'),
  (24, 'en', 'Drive type',               'Rotary or linear motor'),
  (25, 'en', 'Reverse position limit',   'Reverse software limit'),
  (26, 'en', 'Forward position limit',   'Forward software limit'),
  (27, 'en', 'Moving average filter',    'Moving average filter enable'),
  (28, 'en', 'Filter time constant',     'Moving average filter time constant'),
  (29, 'en', 'Velocity feed forward',    'Velocity feed forward enable'),
  (30, 'en', 'Acceleration filter',      'Velocity feed forward acceleration filter'),
  (31, 'en', 'Pn000 function switch 0',  'Basic function selection switch 0'),
  (32, 'en', 'Pn100 speed loop gain',    'Speed loop gain'),
  (33, 'en', 'Input filter',             'Digital input filter time');

INSERT INTO RangeTypes (RangeType, MinValue, MaxValue, Description, ConvertToUserUnits) VALUES
  (1, '1',           '30',         'MECHATROLINK station address 1 to 30',         0),
  (2, '1',           '16',         'Network number 1 to 16',                        0),
  (3, '1',           '32',         'Axis number 1 to 32',                           0),
  (4, '-2147483648', '2147483647', 'Position limit, in user units',                 1),
  (5, '0',           '255',        'Filter time constant 0 to 255 ms',              0),
  (6, '10',          '20000',      'Speed loop gain 1.0 to 2000.0 Hz',              0);

-- PropNum, PropNameId, HelpId, PropSize, CtrlType, PowerCycleRequired, ReqReadUserLvl, ReqWriteUserLvl, MinFirmwareLvl,
-- SwitchId, DataType, RmiGetMethod, RmiSetPermanentMethod, RmiSetTemporaryMethod
INSERT INTO Properties VALUES
  ('2005', 1,  1,  32, 'IpAddressUserControl', 0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('2006', 2,  2,  32, 'IpAddressUserControl', 0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('2007', 3,  3,  32, 'IpAddressUserControl', 0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('2008', 4,  4,  0,  'Textbox',              0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('2010', 5,  5,  0,  'NotSpecified',         0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('2011', 6,  6,  0,  'NotSpecified',         0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('2012', 7,  7,  0,  'NotSpecified',         0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('2013', 8,  8,  0,  'NotSpecified',         0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('2014', 9,  9,  0,  'NotSpecified',         0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('1007', 10, 10, 0,  'ComboBox',             0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('1008', 11, 11, 64, 'Textbox',              0, 0, 0, '', NULL, 'double', NULL, NULL, NULL),
  ('1009', 12, 12, 0,  'Textbox',              0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('1013', 13, 13, 0,  'ComboBox',             0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('1015', 14, 14, 64, 'Textbox',              0, 0, 0, '', NULL, 'double', NULL, NULL, NULL),
  ('1018', 15, 15, 0,  'Textbox',              0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('1019', 16, 16, 0,  'NotSpecified',         0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('1020', 17, 17, 0,  'NotSpecified',         0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('1023', 18, 18, 0,  'Textbox',              0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('1028', 19, 19, 0,  'Textbox',              0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('1031', 20, 20, 0,  'Textbox',              0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('1033', 21, 21, 64, 'Textbox',              0, 0, 0, '', NULL, 'double', NULL, NULL, NULL),
  ('1034', 22, 22, 64, 'Textbox',              0, 0, 0, '', NULL, 'double', NULL, NULL, NULL),
  ('1047', 23, 23, 0,  'Textbox',              0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('1048', 24, 24, 0,  'ComboBox',             0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('1200', 25, 25, 64, 'Textbox',              0, 0, 0, '', NULL, 'double', NULL, NULL, NULL),
  ('1201', 26, 26, 64, 'Textbox',              0, 0, 0, '', NULL, 'double', NULL, NULL, NULL),
  ('1300', 27, 27, 0,  'ComboBox',             0, 0, 0, '', NULL, 'char', NULL, NULL, NULL),
  ('1301', 28, 28, 64, 'Textbox',              0, 0, 0, '', NULL, 'double', NULL, NULL, NULL),
  ('1310', 29, 29, 0,  'ComboBox',             0, 0, 0, '1.1.3.4', NULL, 'char', NULL, NULL, NULL),
  ('1311', 30, 30, 64, 'Textbox',              0, 0, 0, '1.1.3.4', NULL, 'double', NULL, NULL, NULL),
  ('000',  31, 31, 16, 'ComboBox',             1, 0, 0, '', 1, 'byte',
     'Ixbeza.IEC61131.RMI.Modules.Axis.ReadDriveParam', 'Ixbeza.IEC61131.RMI.Modules.Axis.WritePermanentDriveParam',
     'Ixbeza.IEC61131.RMI.Modules.Axis.WriteDriveParam'),
  ('100',  32, 32, 16, 'Textbox',              0, 0, 0, '', NULL, 'byte',
     'Ixbeza.IEC61131.RMI.Modules.Axis.ReadDriveParam', 'Ixbeza.IEC61131.RMI.Modules.Axis.WritePermanentDriveParam',
     'Ixbeza.IEC61131.RMI.Modules.Axis.WriteDriveParam'),
  ('3000', 33, 33, 0,  'ComboBox',             0, 0, 0, '', NULL, 'char', NULL, NULL, NULL);

-- PartNum, PropNum, DefaultValue, UnitType, ValueRequired, ValueRequiredMask, RangeType
INSERT INTO PartProperties VALUES
  -- controller: TCP/IP settings and the models written to hardware.xml (009 BasicHardwareFileWriter)
  ('MP2300S', '2005', '192.168.1.1',   0, 0, 0, 0),
  ('MP2300S', '2006', '255.255.255.0', 0, 0, 0, 0),
  ('MP2300S', '2007', '192.168.1.253', 0, 0, 0, 0),
  ('MP2300S', '2008', 'MP2300S',       0, 0, 0, 0),
  ('MP2300S', '2010', 'MP2300Siec',    0, 0, 0, 0),
  ('MP2300S', '2011', '1.1.3.4',       0, 0, 0, 0),
  ('MP2300S', '2012', 'SVB-01',        0, 0, 0, 0),
  ('MP2300S', '2013', 'HP-STD',        0, 0, 0, 0),
  ('MP2300S', '2014', 'CPU-2300S',     0, 0, 0, 0),
  -- servo axis
  ('SGDV-1R6A11A', '1007', '0',            0, 0, 0, 0),
  ('SGDV-1R6A11A', '1008', '360',          1, 0, 0, 0),
  ('SGDV-1R6A11A', '1009', 'AXIS1',        0, 0, 0, 0),
  ('SGDV-1R6A11A', '1013', '1',            0, 0, 0, 0),
  ('SGDV-1R6A11A', '1015', '1',            0, 0, 0, 0),
  ('SGDV-1R6A11A', '1018', '1',            0, 0, 0, 1),
  ('SGDV-1R6A11A', '1019', 'SGDV-1R6A11A', 0, 0, 0, 0),
  ('SGDV-1R6A11A', '1020', '0x0010',       0, 0, 0, 0),
  ('SGDV-1R6A11A', '1023', 'SGMJV-01A',    0, 0, 0, 0),
  ('SGDV-1R6A11A', '1028', '1',            0, 0, 0, 2),
  ('SGDV-1R6A11A', '1031', '1',            0, 0, 0, 3),
  ('SGDV-1R6A11A', '1033', '360',          1, 0, 0, 0),
  ('SGDV-1R6A11A', '1034', '1',            0, 0, 0, 0),
  ('SGDV-1R6A11A', '1047', '1048576',      0, 0, 0, 0),
  ('SGDV-1R6A11A', '1048', '0',            0, 0, 0, 0),
  ('SGDV-1R6A11A', '1200', '-1000000',     1, 0, 0, 4),
  ('SGDV-1R6A11A', '1201', '1000000',      1, 0, 0, 4),
  ('SGDV-1R6A11A', '1300', '0',            0, 0, 0, 0),
  ('SGDV-1R6A11A', '1301', '0',            0, 0, 0, 5),
  ('SGDV-1R6A11A', '1310', '0',            0, 0, 0, 0),
  ('SGDV-1R6A11A', '1311', '0',            0, 0, 0, 0),
  ('SGDV-1R6A11A', '000',  '0000',         0, 0, 0, 0),
  ('SGDV-1R6A11A', '100',  '400',          0, 0, 0, 6),
  -- virtual axis: what the axis and user data writers read (no drive, no node)
  ('VIRTUAL-AXIS', '1007', '0',        0, 0, 0, 0),
  ('VIRTUAL-AXIS', '1008', '360',      1, 0, 0, 0),
  ('VIRTUAL-AXIS', '1009', 'VAXIS',    0, 0, 0, 0),
  ('VIRTUAL-AXIS', '1013', '1',        0, 0, 0, 0),
  ('VIRTUAL-AXIS', '1015', '1',        0, 0, 0, 0),
  ('VIRTUAL-AXIS', '1031', '26',       0, 0, 0, 3),
  ('VIRTUAL-AXIS', '1033', '360',      1, 0, 0, 0),
  ('VIRTUAL-AXIS', '1034', '1',        0, 0, 0, 0),
  ('VIRTUAL-AXIS', '1200', '-1000000', 1, 0, 0, 4),
  ('VIRTUAL-AXIS', '1201', '1000000',  1, 0, 0, 4),
  ('VIRTUAL-AXIS', '1300', '0',        0, 0, 0, 0),
  ('VIRTUAL-AXIS', '1301', '0',        0, 0, 0, 5),
  -- counter: what the axis and user data writers read
  ('COUNTER', '1007', '0',    0, 0, 0, 0),
  ('COUNTER', '1008', '360',  1, 0, 0, 0),
  ('COUNTER', '1009', 'ENC',  0, 0, 0, 0),
  ('COUNTER', '1013', '1',    0, 0, 0, 0),
  ('COUNTER', '1015', '1',    0, 0, 0, 0),
  ('COUNTER', '1031', '21',   0, 0, 0, 3),
  ('COUNTER', '1033', '360',  1, 0, 0, 0),
  ('COUNTER', '1034', '1',    0, 0, 0, 0),
  ('COUNTER', '1047', '8192', 0, 0, 0, 0),
  -- IO module
  ('LIO-01', '3000', '1', 0, 0, 0, 0),
  -- network devices: the address is kept with the device's network IO, this is its default
  ('EIP-GENERIC',   '2005', '192.168.1.10', 0, 0, 0, 0),
  ('MBTCP-GENERIC', '2005', '192.168.1.20', 0, 0, 0, 0);

-- Servo models as the controller reports them in hardware.xml (servoNode index = node number)
INSERT INTO PropertyXmlStorage (PartNum, PropNum, XmlFile, XPath) VALUES
  ('SGDV-1R6A11A', '1019', 'hardware.xml', 'descendant::servoNode[index=__sub__NodeNum]/model'),
  ('SGDV-1R6A11A', '1020', 'hardware.xml', 'descendant::servoNode[index=__sub__NodeNum]/version'),
  ('SGDV-1R6A11A', '1023', 'hardware.xml', 'descendant::servoNode[index=__sub__NodeNum]/motor/model');

-- Choices of the ComboBox properties (ControlPropNum '-1': independent of other properties)
INSERT INTO PropertyValues (PropNum, ValueIndex, PossibleValue, ControlPropNum, ControlValue) VALUES
  ('1007', 0, '0', '-1', '-1'), ('1007', 1, '1', '-1', '-1'),
  ('1013', 0, '0', '-1', '-1'), ('1013', 1, '1', '-1', '-1'), ('1013', 2, '2', '-1', '-1'), ('1013', 3, '3', '-1', '-1'),
  ('1048', 0, '0', '-1', '-1'), ('1048', 1, '1', '-1', '-1'),
  ('1300', 0, '0', '-1', '-1'), ('1300', 1, '1', '-1', '-1'),
  ('1310', 0, '0', '-1', '-1'), ('1310', 1, '1', '-1', '-1'),
  ('3000', 0, '0', '-1', '-1'), ('3000', 1, '1', '-1', '-1'), ('3000', 2, '2', '-1', '-1');

INSERT INTO PropertyValuesLang (PropNum, PossibleValue, LanguageCode, DisplayText) VALUES
  ('1007', '0', 'en', 'Linear'), ('1007', '1', 'en', 'Rotary'),
  ('1013', '0', 'en', 'pulse'), ('1013', '1', 'en', 'mm'), ('1013', '2', 'en', 'degree'), ('1013', '3', 'en', 'inch'),
  ('1048', '0', 'en', 'Rotary motor'), ('1048', '1', 'en', 'Linear motor'),
  ('1300', '0', 'en', 'Disabled'), ('1300', '1', 'en', 'Enabled'),
  ('1310', '0', 'en', 'Disabled'), ('1310', '1', 'en', 'Enabled'),
  ('3000', '0', 'en', '0.5 ms'), ('3000', '1', 'en', '1 ms'), ('3000', '2', 'en', '2 ms');

-- Pn000 (switch 1): digit 0 direction, digit 1 control method, digit 3 motor type; digit 2 is reserved
INSERT INTO SwitchDigit (SwitchId, DigitId, StartBit, DigLength, ReqReadUserLvl, ReqWriteUserLvl) VALUES
  (1, 0, 0, 4, 0, 0), (1, 1, 4, 4, 0, 0), (1, 3, 12, 4, 0, 0);
INSERT INTO SwitchDigitLang (SwitchId, DigitId, LanguageCode, DigitName, DigitDesc) VALUES
  (1, 0, 'en', 'Direction selection', 'Direction of rotation for a forward reference'),
  (1, 1, 'en', 'Control method',      'Control method of the amplifier'),
  (1, 3, 'en', 'Motor type',          'Rotary or linear servo motor');
INSERT INTO SwitchDigitChoice (SwitchId, DigitId, ChoiceIndex, DigitValue) VALUES
  (1, 0, 0, 0), (1, 0, 1, 1),
  (1, 1, 0, 0), (1, 1, 1, 1), (1, 1, 2, 2),
  (1, 3, 0, 0), (1, 3, 1, 1);
INSERT INTO SwitchDigitChoiceLang (SwitchId, DigitId, ChoiceIndex, LanguageCode, DisplayText) VALUES
  (1, 0, 0, 'en', 'CCW is forward'), (1, 0, 1, 'en', 'CW is forward'),
  (1, 1, 0, 'en', 'Speed control'), (1, 1, 1, 'en', 'Position control'), (1, 1, 2, 'en', 'Torque control'),
  (1, 3, 0, 'en', 'Rotary motor'), (1, 3, 1, 'en', 'Linear motor');

-- Drive parameter access (005 Ixbeza.IEC61131.RMI.Modules.Axis)
INSERT INTO RMIMethod (FullyQualifiedName, ReturnType) VALUES
  ('Ixbeza.IEC61131.RMI.Modules.Axis.ReadDriveParam',           'System.UInt64'),
  ('Ixbeza.IEC61131.RMI.Modules.Axis.WriteDriveParam',          'System.Void'),
  ('Ixbeza.IEC61131.RMI.Modules.Axis.WritePermanentDriveParam', 'System.Void');
INSERT INTO RMIMethodParam (FullyQualifiedName, ParamIndex, ParamName, DataType, ParamSize, ValueObject, ValueField) VALUES
  ('Ixbeza.IEC61131.RMI.Modules.Axis.ReadDriveParam',           0, 'axis',      'System.String', 0, 'DeviceNode',              'AxisName'),
  ('Ixbeza.IEC61131.RMI.Modules.Axis.ReadDriveParam',           1, 'paramID',   'System.UInt64', 8, 'Parameter',               'ParameterId'),
  ('Ixbeza.IEC61131.RMI.Modules.Axis.ReadDriveParam',           2, 'paramSize', 'System.Int32',  4, 'Parameter',               'Size'),
  ('Ixbeza.IEC61131.RMI.Modules.Axis.WriteDriveParam',          0, 'axis',      'System.String', 0, 'DeviceNode',              'AxisName'),
  ('Ixbeza.IEC61131.RMI.Modules.Axis.WriteDriveParam',          1, 'paramID',   'System.UInt64', 8, 'Parameter',               'ParameterId'),
  ('Ixbeza.IEC61131.RMI.Modules.Axis.WriteDriveParam',          2, 'paramSize', 'System.Int32',  4, 'Parameter',               'Size'),
  ('Ixbeza.IEC61131.RMI.Modules.Axis.WriteDriveParam',          3, 'paramVal',  'System.UInt64', 8, 'DeviceInstanceParameter', 'ParameterValue'),
  ('Ixbeza.IEC61131.RMI.Modules.Axis.WritePermanentDriveParam', 0, 'axis',      'System.String', 0, 'DeviceNode',              'AxisName'),
  ('Ixbeza.IEC61131.RMI.Modules.Axis.WritePermanentDriveParam', 1, 'paramID',   'System.UInt64', 8, 'Parameter',               'ParameterId'),
  ('Ixbeza.IEC61131.RMI.Modules.Axis.WritePermanentDriveParam', 2, 'paramSize', 'System.Int32',  4, 'Parameter',               'Size'),
  ('Ixbeza.IEC61131.RMI.Modules.Axis.WritePermanentDriveParam', 3, 'paramVal',  'System.UInt64', 8, 'DeviceInstanceParameter', 'ParameterValue');

-- Units: type 0 is unit-less; type 1 (positions) is labelled by the axis' user units (property 1013)
INSERT INTO UnitConversion (UnitType, ConversionFactor, Resolution) VALUES (0, 1, 0), (1, 1, 3);
INSERT INTO UnitConversionLang (UnitType, LanguageCode, ControlPropNum, ControlValue, DisplayText) VALUES
  (0, 'en', '-1',   '-1', ''),
  (1, 'en', '1013', '0',  'pulse'),
  (1, 'en', '1013', '1',  'mm'),
  (1, 'en', '1013', '2',  'degree'),
  (1, 'en', '1013', '3',  'inch');

-- ---------------------------------------------------------------- LEDs

-- PartNum, LEDName, RedLight, LedRow, LedColumn, Mask
INSERT INTO PartLED VALUES
  ('MP2300S', 'RDY', 0, 1, 1, 1),  ('MP2300S', 'RUN', 0, 1, 2, 2),
  ('MP2300S', 'ALM', 1, 2, 1, 4),  ('MP2300S', 'ERR', 1, 2, 2, 8),
  ('MP2300S', 'TX',  0, 3, 1, 16), ('MP2300S', 'BAT', 1, 3, 2, 32),
  ('SGDV-1R6A11A', 'COM', 0, 1, 1, 1), ('SGDV-1R6A11A', 'ALM', 1, 1, 2, 2),
  ('LIO-01', 'RUN', 0, 1, 1, 1), ('LIO-01', 'ERR', 1, 1, 2, 2),
  ('EIP-GENERIC', 'MS', 0, 1, 1, 1), ('EIP-GENERIC', 'NS', 0, 1, 2, 2),
  ('MBTCP-GENERIC', 'LNK', 0, 1, 1, 1), ('MBTCP-GENERIC', 'ERR', 1, 1, 2, 2),
  ('VIRTUAL-AXIS', 'RUN', 0, 1, 1, 1),
  ('COUNTER', 'RUN', 0, 1, 1, 1);

INSERT INTO PartLEDLang (PartNum, LEDName, LanguageCode, LEDDesc) VALUES
  ('MP2300S', 'RDY', 'en', 'Ready'), ('MP2300S', 'RUN', 'en', 'Running'),
  ('MP2300S', 'ALM', 'en', 'Alarm'), ('MP2300S', 'ERR', 'en', 'Error'),
  ('MP2300S', 'TX',  'en', 'MECHATROLINK transmitting'), ('MP2300S', 'BAT', 'en', 'Battery low'),
  ('SGDV-1R6A11A', 'COM', 'en', 'MECHATROLINK communication'), ('SGDV-1R6A11A', 'ALM', 'en', 'Servo alarm'),
  ('LIO-01', 'RUN', 'en', 'Module running'), ('LIO-01', 'ERR', 'en', 'Module error'),
  ('EIP-GENERIC', 'MS', 'en', 'Module status'), ('EIP-GENERIC', 'NS', 'en', 'Network status'),
  ('MBTCP-GENERIC', 'LNK', 'en', 'Link'), ('MBTCP-GENERIC', 'ERR', 'en', 'Communication error'),
  ('VIRTUAL-AXIS', 'RUN', 'en', 'Axis running'),
  ('COUNTER', 'RUN', 'en', 'Counter running');

-- ---------------------------------------------------------------- IO

-- PartNum, DigitalInputs, DigitalOutputs, AnalogInputs, AnalogOutputs, InputsPerBlock, OutputsPerBlock,
-- ConfiguredInBlocks, ConfiguredOutBlocks, MapAllBits, TotalDigitalInBytes, TotalDigitalOutBytes
INSERT INTO PartIO VALUES
  ('MP2300S',       8,  4,  0, 0, 16, 16, 1, 1, 0, 2, 2),
  ('SGDV-1R6A11A',  6,  0,  0, 0, 16, 16, 1, 0, 0, 2, 0),
  ('LIO-01',        16, 16, 0, 0, 16, 16, 1, 1, 0, 2, 2),
  ('EIP-GENERIC',   0,  0,  0, 0, 16, 16, 0, 0, 0, 0, 0),
  ('MBTCP-GENERIC', 0,  0,  0, 0, 16, 16, 0, 0, 0, 0, 0),
  ('VIRTUAL-AXIS',  0,  0,  0, 0, 16, 16, 0, 0, 0, 0, 0),
  ('COUNTER',       0,  0,  0, 0, 16, 16, 0, 0, 0, 0, 0);

-- The servo's input word, bit by bit (the other parts map their IO by count)
INSERT INTO PartIOPosition (PartNum, Input, WordIndex, Position, VarName, VarDesc) VALUES
  ('SGDV-1R6A11A', 1, 0, 0, 'DEC',  'Homing deceleration switch'),
  ('SGDV-1R6A11A', 1, 0, 1, 'POT',  'Forward overtravel'),
  ('SGDV-1R6A11A', 1, 0, 2, 'NOT',  'Reverse overtravel'),
  ('SGDV-1R6A11A', 1, 0, 3, 'EXT1', 'External latch 1'),
  ('SGDV-1R6A11A', 1, 0, 4, 'EXT2', 'External latch 2'),
  ('SGDV-1R6A11A', 1, 0, 5, 'EXT3', 'External latch 3');

COMMIT;
