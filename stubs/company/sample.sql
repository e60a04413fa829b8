-- Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: one small sample company (Slovak, EUR).
INSERT INTO OADM VALUES ('Vzorová firma s.r.o.', 'Hlavná 1, 811 01 Bratislava', 'SK', 'EUR', 'EUR', '+421 2 1234 5678', '', 'uctaren@vzorova.sk', '12345678', '2020123456', 'SK2020123456', 'Vzorová firma s.r.o.', 2, ',', ' ', 'Y', '-', 'N', 'N', 'N');
INSERT INTO ADM1 VALUES ('Hlavná', '1', '', 'Bratislava', '81101', '', 'SK');
INSERT INTO OCRY VALUES ('SK', 'Slovensko'), ('CZ', 'Česká republika'), ('DE', 'Nemecko');
INSERT INTO OCRN VALUES ('EUR', 'Euro', 'EUR', 'EUR', 2), ('CZK', 'Česká koruna', 'CZK', 'CZK', 2), ('USD', 'US dolár', 'USD', 'USD', 2);
INSERT INTO ORTT VALUES ('20261201', 'CZK', 0.0400), ('20261201', 'USD', 0.9200);
INSERT INTO OUSR VALUES (1, 'manager', 'Ján Manažér', 'manager@vzorova.sk', '+421 900 111 222', '', 'Y', 1, 1, 'N');
INSERT INTO OBPL VALUES (1, 'Centrála Bratislava', 'N', 'Y');
INSERT INTO USR6 VALUES ('manager', 1);
INSERT INTO OPRJ VALUES ('P001', 'Projekt Sever', 'Y');
INSERT INTO ODIM VALUES (1, 'Dim1', 'Stredisko', 'Y');
INSERT INTO OACT VALUES ('221000', 'Bankový účet EUR', '221000', 'EUR', 'Y', 'N'), ('321000', 'Dodávatelia', '321000', '##', 'Y', 'Y'), ('311000', 'Odberatelia', '311000', '##', 'Y', 'Y');
INSERT INTO OCRG VALUES (101, 'Dodávatelia tuzemskí', 'S'), (102, 'Odberatelia', 'C'), (103, 'Dodávatelia zahraniční', 'S');
INSERT INTO ODSC VALUES (1, '1100', 'Tatra banka, a.s.', 'SK', 'TATRSKBX'), (2, '0900', 'Slovenská sporiteľňa, a.s.', 'SK', 'GIBASKBX'), (3, '0800', 'Česká spořitelna, a.s.', 'CZ', 'GIBACZPX'), (4, '8180', 'Štátna pokladnica', 'SK', 'SPSRSKBA');
INSERT INTO DSC1 VALUES (1, '1100', 'SK', '2620012345', 'Bratislava', 'Vzorová firma s.r.o.', 'SK3111000000002620012345', 'TATRSKBX', '221000', 'Hodžovo nám. 3', 'Bratislava', '81106');
INSERT INTO OPYM VALUES ('PRIKAZ', 'Platobný príkaz SEPA', 'O', 'Y', '1100', 'SK', '2620012345', '221000', 'EUR', 'Y'),
 ('PRIKAZ_Z', 'Zahraničná platba', 'O', 'Y', '1100', 'SK', '2620012345', '221000', '', 'Y'),
 ('INKASO', 'Inkaso', 'I', 'Y', '1100', 'SK', '2620012345', '221000', 'EUR', 'Y');
INSERT INTO OCRD VALUES
 ('D0001', 'Alfa stavby s.r.o.', 'S', 101, 'EUR', 'fakturacia@alfa.sk', '+421 2 111 111', 'SK2021000001', '', '46000001', 'Mlynská 5', '04001', 'Košice', 'SK', 'Peter Alfa', 'PRIKAZ', '321000', 'P001', '0900', 'SK', '0012345678', 'SK6809000000000012345678', 'GIBASKBX', '', 'Y', 'N'),
 ('D0002', 'Beta servis a.s.', 'S', 101, 'EUR', 'uctovnictvo@beta.sk', '', 'SK2021000002', '', '46000002', 'Dlhá 10', '94901', 'Nitra', 'SK', 'Eva Beta', 'PRIKAZ', '321000', '', '1100', 'SK', '2629876543', 'SK4711000000002629876543', 'TATRSKBX', '', 'Y', 'N'),
 ('D0003', 'Gama obchod s.r.o.', 'S', 101, 'EUR', 'gama@gama.sk', '', 'SK2021000003', '', '46000003', 'Krátka 2', '01001', 'Žilina', 'SK', '', 'PRIKAZ', '321000', '', '0900', 'SK', '0098765432', 'SK2409000000000098765432', 'GIBASKBX', '', 'Y', 'N'),
 ('D0004', 'Delta CZ s.r.o.', 'S', 103, 'CZK', 'delta@delta.cz', '', 'CZ12345678', '', '12345678', 'Národní 1', '11000', 'Praha', 'CZ', '', 'PRIKAZ_Z', '321000', '', '0800', 'CZ', '1234567890', 'CZ6508000000001234567890', 'GIBACZPX', '', 'Y', 'N'),
 ('D0005', 'Epsilon GmbH', 'S', 103, 'EUR', 'office@epsilon.de', '', 'DE123456789', '', '', 'Hauptstraße 7', '80331', 'München', 'DE', '', 'PRIKAZ_Z', '321000', '', '70050000', 'DE', '0001234567', 'DE89370400440532013000', 'COBADEFFXXX', '', 'Y', 'N'),
 ('O0001', 'Zeta odberateľ s.r.o.', 'C', 102, 'EUR', 'zeta@zeta.sk', '', 'SK2021000011', '', '46000011', 'Nová 3', '97401', 'Banská Bystrica', 'SK', '', 'INKASO', '311000', '', '1100', 'SK', '2621111111', 'SK9011000000002621111111', 'TATRSKBX', '', 'Y', 'N'),
 ('O0002', 'Éta klient a.s.', 'C', 102, 'EUR', 'eta@eta.sk', '', 'SK2021000012', '', '46000012', 'Stará 8', '08001', 'Prešov', 'SK', '', 'INKASO', '311000', '', '0900', 'SK', '0011112222', 'SK1509000000000011112222', 'GIBASKBX', '', 'Y', 'N');
INSERT INTO OCPR VALUES (1, 'D0001', 'Peter Alfa', 'Peter', 'Alfa', 'peter@alfa.sk', '+421 905 000 001', 'Y'), (2, 'D0002', 'Eva Beta', 'Eva', 'Beta', 'eva@beta.sk', '', 'Y');
INSERT INTO OCRB (AbsEntry, CardCode, Country, BankCode, Account, AcctName, Branch, Street, Block, ZipCode, City, IBAN, SwiftNum) VALUES
 (1, 'D0001', 'SK', '0900', '0012345678', 'Alfa stavby s.r.o.', 'Košice', 'Hlavná 8', '', '04001', 'Košice', 'SK6809000000000012345678', 'GIBASKBX'),
 (2, 'D0002', 'SK', '1100', '2629876543', 'Beta servis a.s.', 'Nitra', '', '', '94901', 'Nitra', 'SK4711000000002629876543', 'TATRSKBX'),
 (3, 'D0003', 'SK', '0900', '0098765432', 'Gama obchod s.r.o.', '', '', '', '', '', 'SK2409000000000098765432', 'GIBASKBX'),
 (4, 'D0004', 'CZ', '0800', '1234567890', 'Delta CZ s.r.o.', 'Praha', 'Olbrachtova 1929/62', '', '14000', 'Praha', 'CZ6508000000001234567890', 'GIBACZPX'),
 (5, 'D0005', 'DE', '70050000', '0001234567', 'Epsilon GmbH', 'München', '', '', '80331', 'München', 'DE89370400440532013000', 'COBADEFFXXX'),
 (6, 'O0001', 'SK', '1100', '2621111111', 'Zeta odberateľ s.r.o.', '', '', '', '', '', 'SK9011000000002621111111', 'TATRSKBX'),
 (7, 'O0002', 'SK', '0900', '0011112222', 'Éta klient a.s.', '', '', '', '', '', 'SK1509000000000011112222', 'GIBASKBX');
INSERT INTO OPCH VALUES
 (1, 260001, 'I', '18', 'N', 'O', '20261115', '20261215', '20261115', 'D0001', 'Alfa stavby s.r.o.', '2026000123', 'EUR', 1, 1200.00, 0, 0, 0, 200.00, 'PRIKAZ', 'P001', 1, 1, 'Stavebné práce', 'AP faktúra', 11),
 (2, 260002, 'S', '18', 'N', 'O', '20261120', '20261220', '20261120', 'D0002', 'Beta servis a.s.', 'FV-2026-77', 'EUR', 1, 360.00, 0, 0, 0, 60.00, 'PRIKAZ', '', 1, 1, 'Servis', 'AP faktúra', 12),
 (3, 260003, 'I', '18', 'N', 'O', '20261201', '20270105', '20261201', 'D0003', 'Gama obchod s.r.o.', '2026004455', 'EUR', 1, 2400.00, 0, 600.00, 0, 400.00, 'PRIKAZ', '', 1, 1, 'Tovar v splátkach', 'AP faktúra', 13),
 (4, 260004, 'I', '18', 'N', 'O', '20261205', '20270110', '20261205', 'D0004', 'Delta CZ s.r.o.', '2026100', 'CZK', 0.04, 1000.00, 25000.00, 0, 0, 0, 'PRIKAZ_Z', '', 1, 1, 'Materiál CZ', 'AP faktúra', 14),
 (5, 260005, 'S', '18', 'N', 'O', '20261210', '20270115', '20261210', 'D0005', 'Epsilon GmbH', 'RE-55012', 'EUR', 1, 850.00, 0, 0, 0, 0, 'PRIKAZ_Z', '', 1, 1, 'Licencie', 'AP faktúra', 15);
INSERT INTO PCH6 VALUES (1, 1, '18', '20261215', 100, 1200.00, 0, 0, 0, 'O'), (2, 1, '18', '20261220', 100, 360.00, 0, 0, 0, 'O'),
 (3, 1, '18', '20261215', 50, 1200.00, 0, 600.00, 0, 'O'), (3, 2, '18', '20270105', 50, 1200.00, 0, 0, 0, 'O'),
 (4, 1, '18', '20270110', 100, 1000.00, 25000.00, 0, 0, 'O'), (5, 1, '18', '20270115', 100, 850.00, 0, 0, 0, 'O');
INSERT INTO ORPC VALUES (1, 260101, 'I', '19', 'N', 'O', '20261125', '20261225', '20261125', 'D0001', 'Alfa stavby s.r.o.', 'DB-2026-5', 'EUR', 1, 120.00, 0, 0, 0, 20.00, 'PRIKAZ', 'P001', 1, 1, 'Dobropis', 'AP dobropis', 16);
INSERT INTO RPC6 VALUES (1, 1, '19', '20261225', 100, 120.00, 0, 0, 0, 'O');
INSERT INTO ODPO VALUES (1, 260201, 'I', '204', 'N', 'O', '20261210', '20261231', '20261210', 'D0002', 'Beta servis a.s.', 'ZF-2026-3', 'EUR', 1, 500.00, 0, 0, 0, 0, 'PRIKAZ', '', 1, 1, 'Záloha', 'AP zálohová faktúra', 17);
INSERT INTO DPO6 VALUES (1, 1, '204', '20261231', 100, 500.00, 0, 0, 0, 'O');
INSERT INTO OINV VALUES (1, 260301, 'I', '13', 'N', 'O', '20261101', '20261201', '20261101', 'O0001', 'Zeta odberateľ s.r.o.', 'OBJ-1', 'EUR', 1, 300.00, 0, 0, 0, 50.00, 'INKASO', '', 1, 1, 'Predaj', 'AR faktúra', 18);
INSERT INTO INV6 VALUES (1, 1, '13', '20261201', 100, 300.00, 0, 0, 0, 'O');
INSERT INTO ORIN VALUES (1, 260401, 'I', '14', 'N', 'O', '20261210', '20261228', '20261210', 'O0002', 'Éta klient a.s.', 'REK-2', 'EUR', 1, 80.00, 0, 0, 0, 0, 'PRIKAZ', '', 1, 1, 'Dobropis odberateľovi', 'AR dobropis', 19);
INSERT INTO RIN6 VALUES (1, 1, '14', '20261228', 100, 80.00, 0, 0, 0, 'O');
INSERT INTO OJDT VALUES (11, 11, '18', '20261115', '20261215', '20261115', 'AP faktúra', '260001', '', 'P001', 1), (12, 12, '18', '20261120', '20261220', '20261120', 'AP faktúra', '260002', '', '', 1),
 (13, 13, '18', '20261201', '20270105', '20261201', 'AP faktúra', '260003', '', '', 1), (14, 14, '18', '20261205', '20270110', '20261205', 'AP faktúra', '260004', '', '', 1),
 (15, 15, '18', '20261210', '20270115', '20261210', 'AP faktúra', '260005', '', '', 1), (20, 20, '30', '20261212', '20261230', '20261212', 'Presun banka-banka', '', '', '', 1);
INSERT INTO JDT1 VALUES
 (11, 0, '18', '321000', 'D0001', '', 0, 1200.00, 0, 0, '', 0, 1200.00, 0, 0, '20261115', '20261215', 'AP faktúra', '260001', '', '', 'N', 'P001', 1, 0),
 (12, 0, '18', '321000', 'D0002', '', 0, 360.00, 0, 0, '', 0, 360.00, 0, 0, '20261120', '20261220', 'AP faktúra', '260002', '', '', 'N', '', 1, 0),
 (13, 0, '18', '321000', 'D0003', '', 0, 2400.00, 0, 0, '', 0, 1800.00, 0, 0, '20261201', '20270105', 'AP faktúra', '260003', '', '', 'N', '', 1, 0),
 (14, 0, '18', '321000', 'D0004', '', 0, 1000.00, 0, 25000.00, 'CZK', 0, 1000.00, 0, 25000.00, '20261205', '20270110', 'AP faktúra', '260004', '', '', 'N', '', 1, 0),
 (15, 0, '18', '321000', 'D0005', '', 0, 850.00, 0, 0, '', 0, 850.00, 0, 0, '20261210', '20270115', 'AP faktúra', '260005', '', '', 'N', '', 1, 0),
 (20, 0, '30', '321000', 'D0001', '221000', 0, 150.00, 0, 0, '', 0, 150.00, 0, 0, '20261212', '20261230', 'Preplatok', '', '', '', 'N', '', 1, 0),
 (20, 1, '30', '221000', '221000', '321000', 150.00, 0, 0, 0, '', 150.00, 0, 0, 0, '20261212', '20261230', 'Preplatok', '', '', '', 'N', '', 1, 0);
